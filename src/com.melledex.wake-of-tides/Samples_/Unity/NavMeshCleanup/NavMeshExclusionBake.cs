using UnityEngine;

/// <summary>
/// The older cleanup component: its output and settings move to NavMeshCleanSurface on upgrade.
/// </summary>
public class NavMeshExclusionBake : MonoBehaviour
{
	public VoxelDataAsset Output;
	public int AreaMask = ~0;
	public int MaxIslandCount = 1;
	public int OptimizationMergeIteration;
	public VoxelClustering.Method OptimizationMethod;
	public Vector3 TriangleExpand;
	public float VertexMergeThreshold = 0.1f;
	public int VoxelShave;
	public float VoxelSize = 1;
}
