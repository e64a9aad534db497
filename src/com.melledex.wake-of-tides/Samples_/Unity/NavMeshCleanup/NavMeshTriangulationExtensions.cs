using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public static class NavMeshTriangulationExtensions
{
	/// <summary>Keeps the triangles whose area is in the mask; indices and areas stay in step.</summary>
	public static void Filter(this ref NavMeshTriangulation triangulation, int areaMask)
	{
		var indices = new List<int>(triangulation.indices.Length);
		var areas = new List<int>(triangulation.areas.Length);
		for (var i = 0; i < triangulation.areas.Length; i++)
		{
			if ((areaMask & (1 << triangulation.areas[i])) != 0)
			{
				indices.Add(triangulation.indices[i * 3]);
				indices.Add(triangulation.indices[i * 3 + 1]);
				indices.Add(triangulation.indices[i * 3 + 2]);
				areas.Add(triangulation.areas[i]);
			}
		}
		triangulation.indices = indices.ToArray();
		triangulation.areas = areas.ToArray();
	}

	/// <summary>Welds vertices closer than the threshold (the raw triangulation repeats them per tile).</summary>
	public static void Cleanup(this ref NavMeshTriangulation triangulation, float vertexMergeThreshold)
	{
		MeshUtilities.Cleanup(ref triangulation.indices, ref triangulation.vertices, vertexMergeThreshold);
	}

	/// <summary>
	/// Vertex pairs joined by the connections: the nearest vertex within Radius of each end of the link, vertices
	/// being in the local space of localToWorld.
	/// </summary>
	public static ArrayReader<Vector2I> CalculateConnections(this ref NavMeshTriangulation triangulation, ArrayReader<NavMeshCleanupConnection> connections, Matrix4x4 localToWorld)
	{
		var worldToLocal = localToWorld.inverse;
		var result = new List<Vector2I>();
		foreach (var connection in connections)
		{
			connection.GetPoints(out var point1, out var point2);
			var a = Nearest(triangulation.vertices, worldToLocal.MultiplyPoint(point1), connection.Radius);
			var b = Nearest(triangulation.vertices, worldToLocal.MultiplyPoint(point2), connection.Radius);
			if (a >= 0 && b >= 0)
			{
				result.Add(new Vector2I(a, b));
			}
		}
		return result.ToArray();
	}

	static int Nearest(Vector3[] vertices, Vector3 point, float radius)
	{
		var best = -1;
		var bestDistance = radius * radius;
		for (var i = 0; i < vertices.Length; i++)
		{
			var distance = (vertices[i] - point).sqrMagnitude;
			if (distance <= bestDistance)
			{
				best = i;
				bestDistance = distance;
			}
		}
		return best;
	}
}
