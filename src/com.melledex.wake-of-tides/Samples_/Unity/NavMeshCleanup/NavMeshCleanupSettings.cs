/*
 * Holds the tunable parameters of a NavMesh cleanup pass in one serializable struct, so they can
 * be edited in the Inspector and passed around as a single value; Default supplies a starting
 * configuration.
 */
using System;
using Rock.Unity;
using UnityEngine;

[Serializable]
public struct NavMeshCleanupSettings
{
	[SerializeField]
	[Tooltip("Maximum number of included islands (islands with more triangles have higher priority)")]
	public int MaxIslandCount;
	[SerializeField]
	[NavMeshAreaMask]
	[Tooltip("NavMesh areas considered for cleanup")]
	public int AreaMask;
	[SerializeField]
	[Tooltip("Size of the voxels")]
	public float VoxelSize;
	[SerializeField]
	[Tooltip("How many voxels to remove from outside of the volume")]
	public int VoxelShave;
	[SerializeField]
	[Tooltip("Vertex merge threshold")]
	public float VertexMergeThreshold;
	[SerializeField]
	[Tooltip("The amount of box expansion around triangles")]
	public Vector3 TriangleExpand;
	[SerializeField]
	[Tooltip("Cover triangles precisely with boxes (when disabled triangle AABB is used instead)")]
	public bool PreciseTriangleCoverage;
	[SerializeField]
	[Tooltip("When covering triangles precisely, find actual NavMesh within this distance")]
	public float PreciseSampleDistance;
	[SerializeField]
	[Tooltip("Method used to optimize voxel data")]
	public VoxelClustering.Method OptimizationMethod;
	[SerializeField]
	[Tooltip("Voxel optimization merge iterations, used only for Fast and Optimized methods")]
	public int OptimizationMergeIteration;
	/// <summary>
	/// Default keeps one island, uses 1-unit voxels with no shaving, and leaves
	/// PreciseTriangleCoverage at false because that field is not set here.
	/// </summary>
	public static readonly NavMeshCleanupSettings Default = new NavMeshCleanupSettings()
	{
		MaxIslandCount = 1,
		AreaMask = ~0,
		VoxelSize = 1,
		VoxelShave = 0,
		VertexMergeThreshold = 0.1f,
		TriangleExpand = Vector3.up * 0.5f,
		PreciseSampleDistance = 3,
		OptimizationMethod = VoxelClustering.Method.ExtraSimple,
		OptimizationMergeIteration = 0,
	};
}
