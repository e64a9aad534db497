/*
 * Groups a mesh's triangles into connected islands: triangles sharing a vertex index, directly or
 * through a chain, end up together, and vertex pairs in connectedIndices join islands that share
 * no vertex. The constructor floods breadth-first from each unvisited vertex through a
 * VertexTriangleLookup, which it also hands back to the caller. Each newly reached triangle is
 * appended to m_groupTriangles, so every island fills one contiguous RangeInt. IslandInfo is a
 * view over one of those ranges that shares the same array.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using System;

public readonly struct TriangleIslands
{
	/// <summary>
	/// Holds one island's range together with a reference to the shared triangle array, so building
	/// it copies no triangle data.
	/// </summary>
	public struct IslandInfo
	{
		private RangeInt m_range;
		private int[] m_groupTriangles;

		public int TriangleCount
		{
			get
			{
				return m_range.length;
			}
		}

		/// <summary>
		/// Index counts from the island's start, not from the start of the shared array.
		/// </summary>
		public int this[int triangleIndexInIsland]
		{
			get
			{
				return m_groupTriangles[m_range.start + triangleIndexInIsland];
			}
		}

		public int[] Triangles
		{
			get
			{
				return ArrayHelper.Range<int>(m_groupTriangles, m_range.start, m_range.length);
			}
		}

		public IslandInfo(TriangleIslands lookup, int islandIndex)
		{
			m_range = lookup.m_islands[islandIndex];
			m_groupTriangles = lookup.m_groupTriangles;
		}
		
		/// <summary>
		/// Expects the same index array the islands were built from; e.g. island triangles [4,7]
		/// give six entries, taken from input[12..14] and input[21..23].
		/// </summary>
		public int[] GetIndices(int[] inputTriangles)
		{
			var result = new int[m_range.length * 3];
			for (var i = 0; i < m_range.length; i++)
			{
				var triangle = m_groupTriangles[m_range.start + i];
				result[i * 3] = inputTriangles[triangle * 3];
				result[i * 3 + 1] = inputTriangles[triangle * 3 + 1];
				result[i * 3 + 2] = inputTriangles[triangle * 3 + 2];
			}
			return result;
		}
		
		/// <summary>
		/// The triangulation's indices must be the ones the islands were built from, since triangle
		/// numbers index into them.
		/// </summary>
		public void GetTriangle(int triangleIndexInIsland, NavMeshTriangulation triangulation, out Vector3 v0, out Vector3 v1, out Vector3 v2, out int area)
		{
			var triangleIndex = this[triangleIndexInIsland];
			v0 = triangulation.vertices[triangulation.indices[triangleIndex * 3]];
			v1 = triangulation.vertices[triangulation.indices[triangleIndex * 3 + 1]];
			v2 = triangulation.vertices[triangulation.indices[triangleIndex * 3 + 2]];
			area = triangulation.areas[triangleIndex];
		}
	}

	private readonly List<RangeInt> m_islands;
	private readonly int[] m_groupTriangles;

	public int IslandCount
	{
		get
		{
			// A default-constructed struct has a null list, so it reports zero islands.
			if (m_islands == null)
			{
				return 0;
			}
			return m_islands.Count;
		}
	}

	public IslandInfo this[int islandIndex]
	{
		get
		{
			return new IslandInfo(this, islandIndex);
		}
	}


	public TriangleIslands(int[] indices, int vertexCount, bool sortByTriangleCount)
	: this(indices, vertexCount, sortByTriangleCount, out _)
	{
	}

	public TriangleIslands(int[] indices, int vertexCount, bool sortByTriangleCount, ArrayReader<Vector2I> connectedIndices)
	: this(indices, vertexCount, sortByTriangleCount, connectedIndices, out _)
	{
	}

	public TriangleIslands(int[] indices, int vertexCount, bool sortByTriangleCount, out VertexTriangleLookup lookup)
	: this(indices, vertexCount, sortByTriangleCount, ArrayReader<Vector2I>.Empty, out lookup)
	{
	}

	public TriangleIslands(int[] indices, int vertexCount, bool sortByTriangleCount, ArrayReader<Vector2I> connectedIndices, out VertexTriangleLookup lookup)
	{
		lookup = new VertexTriangleLookup(indices, vertexCount);

		m_islands = new List<RangeInt>();
		// One slot per triangle; visitedTriangles lets each triangle in only once, so the count
		// never exceeds this length.
		m_groupTriangles = new int[indices.Length / 3];
		var groupTrianglesCount = 0;
		// Each pair is stored in both directions so the flood can follow it from either end.
		var internalConnections = new Dictionary<int, List<int>>(connectedIndices.Count * 2);
		foreach (var connectedIndex in connectedIndices)
		{
			internalConnections.GetOrCreate(connectedIndex.x).Add(connectedIndex.y);
			internalConnections.GetOrCreate(connectedIndex.y).Add(connectedIndex.x);
		}

		var connected = new Queue<int>(1024);
		var visitedVertices = new HashSet<int>(vertexCount);
		var visitedTriangles = new HashSet<int>(m_groupTriangles.Length);
		// Each vertex not yet reached starts a new island; the indices must lie below vertexCount.
		for (var vertex = 0; vertex < vertexCount; vertex++)
		{
			if (visitedVertices.Add(vertex) == false) continue;
			var groupTriangleStartIndex = groupTrianglesCount;
			connected.Enqueue(vertex);
			while (connected.TryDequeue(out var v))
			{
				if (internalConnections.TryGetValue(v, out var connList))
				{
					foreach (var conn in connList)
					{
						if (visitedVertices.Add(conn) == false) continue;
						connected.Enqueue(conn);
					}
				}

				var vertexInfo = lookup[v];
				for (var i = 0; i < vertexInfo.TriangleCount; i++)
				{
					var triangle = vertexInfo[i];
					// A triangle is reached from each of its three vertices, but this check gives
					// it only one slot.
					if (visitedTriangles.Add(triangle) == false) continue;
					m_groupTriangles[groupTrianglesCount] = triangle;
					groupTrianglesCount++;
					var v0 = indices[triangle * 3];
					var v1 = indices[triangle * 3 + 1];
					var v2 = indices[triangle * 3 + 2];
					if (visitedVertices.Add(v0) == true) connected.Enqueue(v0);
					if (visitedVertices.Add(v1) == true) connected.Enqueue(v1);
					if (visitedVertices.Add(v2) == true) connected.Enqueue(v2);
				}
			}
			// Skips empty islands, such as a vertex no triangle uses.
			if (groupTrianglesCount > groupTriangleStartIndex)
			{
				m_islands.Add(new RangeInt(groupTriangleStartIndex, groupTrianglesCount - groupTriangleStartIndex));
			}
		}

		if (sortByTriangleCount)
		{
			// Largest island first; List.Sort is not stable, so islands of equal size can come out
			// in any order.
			m_islands.Sort((RangeInt a, RangeInt b) => { return b.length.CompareTo(a.length); });
		}
	}
}
