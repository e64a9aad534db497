/*
 * Welds near-duplicate vertices using a spatial hash of cubic cells one threshold wide. Each used
 * vertex, in vertex order, is checked against the kept vertices in its own cell and the 26 around
 * it. It merges into the first kept vertex found within range, or is otherwise kept as a new one.
 * The indices are then rewritten through the resulting remap.
 */
using System.Collections.Generic;
using UnityEngine;

public static class MeshUtilities
{
	/// <summary>
	/// Welds vertices closer than mergeThreshold into the first of them, remaps the indices and drops unused
	/// vertices; the triangle count stays.
	/// </summary>
	public static void Cleanup(ref int[] indices, ref Vector3[] vertices, float mergeThreshold)
	{
		// The floor of 1e-5 keeps cell coordinates finite for a zero threshold. Because cells are
		// at least a threshold wide, any match lies in an adjacent cell.
		var cellSize = Mathf.Max(mergeThreshold, 1e-5f);
		var cells = new Dictionary<Vector3I, List<int>>();
		var kept = new List<Vector3>();
		var remap = new int[vertices.Length];
		var used = new bool[vertices.Length];
		foreach (var index in indices)
		{
			// Vertices no index refers to are skipped below, so they never enter kept and drop out
			// of the result.
			used[index] = true;
		}
		for (var i = 0; i < vertices.Length; i++)
		{
			if (!used[i])
			{
				continue;
			}
			var cell = Vector3I.Floor(vertices[i] / cellSize);
			remap[i] = -1;
			for (var n = 0; n < 27 && remap[i] < 0; n++)
			{
				if (cells.TryGetValue(cell + new Vector3I(n % 3 - 1, n / 3 % 3 - 1, n / 9 - 1), out var candidates))
				{
					foreach (var candidate in candidates)
					{
						if ((kept[candidate] - vertices[i]).sqrMagnitude <= mergeThreshold * mergeThreshold)
						{
							remap[i] = candidate;
							break;
						}
					}
				}
			}
			if (remap[i] < 0)
			{
				remap[i] = kept.Count;
				kept.Add(vertices[i]);
				if (!cells.TryGetValue(cell, out var list))
				{
					cells[cell] = list = new List<int>();
				}
				list.Add(remap[i]);
			}
		}
		var result = new int[indices.Length];
		for (var i = 0; i < indices.Length; i++)
		{
			result[i] = remap[indices[i]];
		}
		indices = result;
		vertices = kept.ToArray();
	}
}
