/*
 * Helpers for cleanup that work in a surface's local space. They compute island-split
 * triangulations, transform vertices in place and convert a triangle's bounds into integer voxel
 * index ranges. The coarse island voxelization adds every voxel in those ranges without any
 * intersection test.
 */
using UnityEngine;
using UnityEngine.AI;

public static class NavMeshCleanupUtilities
{
	/// <summary>
	/// Does the same as the surface's own island step, but without link connections.
	/// </summary>
	public static void CalculateLocalIslands(Matrix4x4 localToWorld, int areaMask, float vertexMergeThreshold,
		out NavMeshTriangulation triangulation, out TriangleIslands islands)
	{
		triangulation = NavMesh.CalculateTriangulation();
		triangulation.Filter(areaMask);
		InverseTransform(triangulation.vertices, localToWorld);
		// Cleanup triangulated data - raw data may contain duplicate vertices
		MeshUtilities.Cleanup(ref triangulation.indices, ref triangulation.vertices, vertexMergeThreshold);
		islands = new TriangleIslands(triangulation.indices, triangulation.vertices.Length, true);
	}

	public static void InverseTransform(Vector3[] positions, Matrix4x4 localToWorld, Vector3 worldSpaceOffset = default)
	{
		// Modifies the array in place; the offset is added in world space before the inverse
		// transform.
		var worldToLocal = Matrix4x4.Inverse(localToWorld);
		for (var i = 0; i < positions.Length; i++)
		{
			positions[i] = worldToLocal.MultiplyPoint(positions[i] + worldSpaceOffset);
		}
	}

	public static void CalculateBounds(Vector3 v0, Vector3 v1, Vector3 v2, float voxelSize, Vector3 triangleExpand, out Vector3I min, out Vector3I max)
	{
		// The box is grown by triangleExpand on each side and shifted by half a voxel, so voxel i,
		// centered at i times the size, is covered. With a size of 1 and x from 0.2 to 1.7, the
		// range is floor(0.7) = 0 to ceil(2.2) = 3, giving indices 0, 1 and 2, because max is
		// exclusive.
		Bounds triangleBounds = new Bounds(v0, Vector3.zero);
		triangleBounds.Encapsulate(v1);
		triangleBounds.Encapsulate(v2);
		triangleBounds.extents += triangleExpand;
		// pivot offset
		Vector3 voxelOffset = Vector3.one * voxelSize * 0.5f;
		triangleBounds.min += voxelOffset;
		triangleBounds.max += voxelOffset;

		// quantize bounds
		min = Vector3I.Floor(triangleBounds.min / voxelSize);
		max = Vector3I.Ceil(triangleBounds.max / voxelSize);
	}

	public static void AddIsland(VoxelClustering clustering, NavMeshTriangulation triangulation, TriangleIslands.IslandInfo island, float voxelSize, Vector3 triangleExpand)
	{
		// Adds every voxel in each triangle's quantized bounds; overlapping triangles add the same
		// voxel more than once.
		for (var i = 0; i < island.TriangleCount; i++)
		{
			island.GetTriangle(i, triangulation, out var v0, out var v1, out var v2, out var areaIndex);
			CalculateBounds(v0, v1, v2, voxelSize, triangleExpand, out var bmin, out var bmax);

			for (var x = bmin.x; x < bmax.x; x++)
			{
				for (var y = bmin.y; y < bmax.y; y++)
				{
					for (var z = bmin.z; z < bmax.z; z++)
					{
						// enumerate voxels
						clustering.AddInput(new Vector3I(x, y, z));
					}
				}
			}
		}
	}
}
