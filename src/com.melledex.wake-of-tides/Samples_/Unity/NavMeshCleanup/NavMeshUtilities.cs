/*
 * Gathers NavMesh build sources under a root transform, or from every loaded scene when the root
 * is null, and appends sources from active NavMeshSourceProvider components. The filters remove
 * sources by component flags or by area. AddModifiers adds modifier boxes built from voxel data.
 * CalculateWorldBounds measures the sources in a surface's unscaled frame. CollectSources,
 * CollectConnections and FindActive share the same null-root rule.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public static class NavMeshUtilities
{
	/// <summary>Sources under root (everything loaded when null), then those of the active source providers.</summary>
	public static List<NavMeshBuildSource> CollectSources(Transform root, int agentTypeId, NavMeshCollectGeometry geometry, LayerMask layerMask, int defaultArea)
	{
		var sources = new List<NavMeshBuildSource>();
		// An empty markup list applies no per-object overrides. The engine fills the list first,
		// so provider sources follow its sources.
		NavMeshBuilder.CollectSources(root, layerMask, geometry, defaultArea, new List<NavMeshBuildMarkup>(), sources);
		foreach (var provider in FindActive<NavMeshSourceProvider>(root))
		{
			provider.GetSources(agentTypeId, sources);
		}
		return sources;
	}

	public static void Filter(List<NavMeshBuildSource> sources, NavMeshBuildIgnoreFlags flags)
	{
		// Modifier boxes from AddModifier carry no component, so they always survive this filter.
		// Each flag removes a source only when its own test also holds.
		sources.RemoveAll(source => source.component != null &&
			(((flags & NavMeshBuildIgnoreFlags.Triggers) != 0 && source.component is Collider collider && collider.isTrigger) ||
			 ((flags & NavMeshBuildIgnoreFlags.Agents) != 0 && source.component.GetComponent<NavMeshAgent>() != null) ||
			 ((flags & NavMeshBuildIgnoreFlags.Obstacles) != 0 && source.component.GetComponent<NavMeshObstacle>() != null)));
	}

	public static void Filter(List<NavMeshBuildSource> sources, int ignoreAreaMask)
	{
		// Area n is bit 1 << n of the mask. For example, mask 0b100 removes sources with area 2.
		sources.RemoveAll(source => (ignoreAreaMask & (1 << source.area)) != 0);
	}

	public static NavMeshCleanupConnection[] CollectConnections(Transform root)
	{
		return FindActive<NavMeshCleanupConnection>(root).ToArray();
	}

	/// <summary>One modifier box of the area per voxel box of data (none when data is null).</summary>
	public static void AddModifiers(List<NavMeshBuildSource> sources, VoxelDataAsset data, Matrix4x4 localToWorld, Vector3 offset, Vector3 extraSize, int area)
	{
		if (data == null)
		{
			return;
		}
		foreach (var box in data.Boxes)
		{
			// Box centres are in voxel units. They are scaled by VoxelSize, shifted by offset in
			// local space, then carried to world by localToWorld.
			var position = localToWorld.MultiplyPoint(box.Center * data.VoxelSize + offset);
			// A Size of 0 on an axis still gives one voxel's width. For example, Size 2 with
			// VoxelSize 0.5 and no extraSize gives 1.5, which is then multiplied by the world
			// scale.
			var size = Vector3.Scale((box.Size + 1) * data.VoxelSize + extraSize, localToWorld.lossyScale);
			// The world scale is already baked into size, because AddModifier builds its transform
			// with unit scale.
			sources.AddModifier(area, position, localToWorld.rotation, size);
		}
	}

	/// <summary>Bounds of the sources in the unscaled frame of surface, grown by margin.</summary>
	public static Bounds CalculateWorldBounds(List<NavMeshBuildSource> sources, Transform surface, float margin)
	{
		// Unit scale means the bounds follow only the surface's position and rotation, so scaling
		// the surface does not change them.
		var worldToLocal = Matrix4x4.TRS(surface.position, surface.rotation, Vector3.one).inverse;
		var result = new Bounds();
		for (var i = 0; i < sources.Count; i++)
		{
			var source = sources[i];
			// Mesh sources use the bounds of their vertices. Other shapes use a box of source.size
			// centred on the source origin.
			var local = source.sourceObject is Mesh mesh ? MeshBounds(mesh) : new Bounds(Vector3.zero, source.size);
			// All eight corners are transformed, since any corner of a rotated box can be extreme.
			// Bits 0, 1 and 2 of corner pick max over min on x, y and z.
			for (var corner = 0; corner < 8; corner++)
			{
				var point = new Vector3((corner & 1) == 0 ? local.min.x : local.max.x, (corner & 2) == 0 ? local.min.y : local.max.y, (corner & 4) == 0 ? local.min.z : local.max.z);
				point = worldToLocal.MultiplyPoint(source.transform.MultiplyPoint(point));
				// The first transformed corner seeds the result. Encapsulating into new Bounds()
				// instead would also pull in the origin.
				if (i == 0 && corner == 0)
				{
					result = new Bounds(point, Vector3.zero);
				}
				result.Encapsulate(point);
			}
		}
		// Each axis grows by twice the margin; margin 1 adds 2 to each size. With no sources, the
		// result is a box of half-size margin at the origin.
		result.extents += Vector3.one * margin;
		return result;
	}

	public static void AddModifier(this List<NavMeshBuildSource> sources, int area, Vector3 position, Quaternion rotation, Vector3 size)
	{
		sources.Add(new NavMeshBuildSource
		{
			shape = NavMeshBuildSourceShape.ModifierBox,
			transform = Matrix4x4.TRS(position, rotation, Vector3.one),
			size = size,
			area = area,
		});
	}

	static Bounds MeshBounds(Mesh mesh)
	{
		// Seeding with the first vertex keeps the origin out of the bounds. An empty mesh gives a
		// zero box at the origin.
		var bounds = new Bounds(mesh.vertices.Length > 0 ? mesh.vertices[0] : Vector3.zero, Vector3.zero);
		foreach (var vertex in mesh.vertices)
		{
			bounds.Encapsulate(vertex);
		}
		return bounds;
	}

	/// <summary>Active, enabled components of the type under root, or in every loaded scene when root is null.</summary>
	static List<T> FindActive<T>(Transform root) where T : MonoBehaviour
	{
		// Either search can return disabled components, which the next line removes.
		// FindObjectsSortMode.None leaves the scene-wide order unspecified.
		var result = new List<T>(root != null ? root.GetComponentsInChildren<T>() : Object.FindObjectsByType<T>(FindObjectsSortMode.None));
		result.RemoveAll(component => !component.isActiveAndEnabled);
		return result;
	}
}
