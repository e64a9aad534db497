/*
 * Builds NavMesh data for a surface in the editor, asynchronously, and can then run a cleanup pass
 * on the result. Build collects the geometry sources and appends modifier boxes from the cached
 * voxel data asset. It then starts the first build. OnBuildCompleted registers only this surface's
 * data and splits its triangulation into islands. It voxelizes the islands indexed at or past
 * MaxIslandCount, merges those voxels with the cached boxes and starts a second build using the
 * updated boxes. The base class registers and unregisters the data through AddData and RemoveData.
 * A static helper copies a NavMeshSurface's settings, and any NavMeshExclusionBake settings, into
 * this component.
 */
using System.Collections.Generic;
using Unity.AI.Navigation;
using Unity.Mathematics;
using Rock.Unity;
using UnityEngine;
using UnityEngine.AI;

[ExecuteInEditMode]
[DefaultExecutionOrder(-102)]
public class NavMeshCleanSurface : NavMeshTracking
{
	[NotNull]
	[SerializeField]
	NavMeshData m_navMeshData;
	[SerializeField]
	[Tooltip("Update NavMesh when GameObject moves")]
	bool m_updatePosition;
	[Header("Build settings")]
	[SerializeField]
	[NavMeshAgentId]
	int m_agentTypeId;
	[SerializeField]
	[NavMeshArea]
	[Tooltip("Default area of the NavMesh")]
	int m_defaultArea;
	[SerializeField]
	[Tooltip("Tile size controls the how local the changes to the world are (rebuild or carve). Small tile size allows more local changes, while potentially generating more data in overal. Ranges from 16 to 1024.")]
	int m_tileSize = 256;
	[SerializeField]
	[Tooltip("Voxel size controls how accurately the navigation mesh is generated from the level geometry. A good voxel size is 2-4 voxels per agent radius. Making voxel size smaller will increase build time.")]
	float m_voxelSize;
	[SerializeField]
	[Tooltip("The approximate minimum area of individual NavMesh regions.")]
	float m_minRegionArea = 2f;
	[SerializeField]
	[Tooltip("Slove angle override, minus one to use default slope angle from build settings.")]
	float m_slopeAngleOverride = -1f;
	[Header("Build sources")]
	[SerializeField]
	[Tooltip("Root of the objects to collect, null to collect everything in loaded scenes")]
	Transform m_root;
	[SerializeField]
	[Tooltip("Objects to collect for NavMesh")]
	NavMeshCollectGeometry m_geometry = NavMeshCollectGeometry.PhysicsColliders;
	[SerializeField]
	[Tooltip("Layers of objects to collect for NavMesh")]
	LayerMask m_layerMask = ~0;
	[SerializeField]
	[NavMeshAreaMask]
	int m_ignoreAreaMask;
	[SerializeField]
	[Tooltip("Ignore NavMeshAgents, NavMeshObstacles or colliders with trigger flag")]
	NavMeshBuildIgnoreFlags m_ignoreFlags = NavMeshBuildIgnoreFlags.Triggers | NavMeshBuildIgnoreFlags.Agents | NavMeshBuildIgnoreFlags.Obstacles;
	[Header("Cleanup")]
	[NotNull]
	[SerializeField]
	[Tooltip("Voxel data cache used for NavMesh cleanup")]
	VoxelDataAsset m_cleanupData;
	[SerializeField]
	NavMeshCleanupSettings m_cleanupSettings = NavMeshCleanupSettings.Default;
	[SerializeField]
	Vector3 m_voxelOffset;
	[SerializeField]
	Vector3 m_voxelExtraSize;

	public NavMeshData NavMeshData
	{
		get { return m_navMeshData; }
		set
		{
			// Unregisters the current asset before swapping it in. The new asset is registered
			// only when the component is active and the asset is non-null, so a replaced asset is
			// never left registered.
			RemoveData();
			m_navMeshData = value;
			if (isActiveAndEnabled && m_navMeshData != null)
			{
				AddData(m_updatePosition);
			}
		}
	}
	public bool UpdatePosition
	{
		get { return m_updatePosition; }
		set
		{
			m_updatePosition = value;
			// Mirrors the flag into the base class's IsTracking, so setting the property takes
			// effect at once and not only on the next enable.
			IsTracking = value;
		}
	}
	public int AgentTypeId
	{
		get { return m_agentTypeId; }
		set { m_agentTypeId = value; }
	}
	public int DefaultArea
	{
		get { return m_defaultArea; }
		set { m_defaultArea = value; }
	}
	public float VoxelSize
	{
		get { return m_voxelSize; }
		set
		{
			m_voxelSize = value;
			// Runs the same clamping as the inspector, so the stored voxel size is at least 0.01.
			OnValidate();
		}
	}
	public int TileSize
	{
		get { return m_tileSize; }
		set
		{
			m_tileSize = value;
			// Clamped to 16..1024, so setting TileSize to 2000 stores 1024.
			OnValidate();
		}
	}
	public float MinRegionArea
	{
		get { return m_minRegionArea; }
		set { m_minRegionArea = value; }
	}
	public float SlopeAngleOverride
	{
		get { return m_slopeAngleOverride; }
		set { m_slopeAngleOverride = value; }
	}
	public Transform Root
	{
		get { return m_root;}
		set
		{
			m_root = value;
		}
	}
	public NavMeshCollectGeometry Geometry
	{
		get { return m_geometry; }
		set { m_geometry = value; }
	}
	public LayerMask LayerMask
	{
		get { return m_layerMask; }
		set { m_layerMask = value; }
	}
	public NavMeshBuildIgnoreFlags IgnoreFlags
	{
		get { return m_ignoreFlags; }
		set { m_ignoreFlags = value; }
	}
	public VoxelDataAsset CleanupData
	{
		get { return m_cleanupData; }
		set { m_cleanupData = value; }
	}

	public NavMeshCleanupSettings CleanupSettings
	{
		get { return m_cleanupSettings; }
		set { m_cleanupSettings = value; }
	}

	public NavMeshBuildSettings EffectiveSettings
	{
		get
		{
			// Starts from the agent type's project settings and always forces tile and voxel size
			// overrides. The slope is replaced only when the override is zero or more, so the
			// default of -1 keeps the agent's slope.
			var bakeSettings = NavMesh.GetSettingsByID(m_agentTypeId);
			bakeSettings.overrideTileSize = true;
			bakeSettings.tileSize = m_tileSize;
			bakeSettings.overrideVoxelSize = true;
			bakeSettings.voxelSize = m_voxelSize;
			bakeSettings.minRegionArea = m_minRegionArea;
			if (m_slopeAngleOverride >= 0)
			{
				bakeSettings.agentSlope = m_slopeAngleOverride;
			}
			return bakeSettings;
		}
	}

	void Reset()
	{
		// Defaults to three voxels per agent radius: a radius of 0.5 gives a voxel size of about
		// 0.167.
		m_voxelSize = NavMesh.GetSettingsByID(m_agentTypeId).agentRadius / 3f;
	}

	void OnValidate()
	{
		m_voxelSize = Mathf.Max(m_voxelSize, 0.01f);
		m_tileSize = Mathf.Clamp(m_tileSize, 16, 1024);
	}

	/// <summary>
	/// Registration follows the component's enabled state: enabling adds the data, and disabling
	/// removes it.
	/// </summary>
	void OnEnable()
	{
		if (m_navMeshData != null)
		{
			AddData(m_updatePosition);
		}
	}

	void OnDisable()
	{
		RemoveData();
	}

	protected override NavMeshData GetData()
	{
		return m_navMeshData;
	}

	List<NavMeshBuildSource> CollectSources()
	{
		// Sources are filtered by the ignore flags first and then by the ignored area mask.
		var sources = NavMeshUtilities.CollectSources(m_root, m_agentTypeId, m_geometry, m_layerMask, m_defaultArea);
		NavMeshUtilities.Filter(sources, m_ignoreFlags);
		NavMeshUtilities.Filter(sources, m_ignoreAreaMask);
		return sources;
	}

	protected void Build(bool fullRebuild)
	{
		// Cached boxes are discarded on a full rebuild, or when they were recorded at a voxel size
		// other than the current cleanup voxel size.
		if (m_cleanupData != null && (fullRebuild || m_cleanupData.VoxelSize != m_cleanupSettings.VoxelSize))
		{
			m_cleanupData.Boxes = EmptyArray<BoundsI>.Value;
		}

		// Cancels any build still running on the same data before starting a new one.
		NavMeshBuilder.Cancel(m_navMeshData);
		Matrix4x4 localToWorld = transform.localToWorldMatrix;
		var sources = CollectSources();
		var connections = NavMeshUtilities.CollectConnections(m_root);
		// Records the count of real geometry sources before the cleanup modifiers are appended, so
		// OnBuildCompleted can trim the list back to them.
		var baseSourcesCount = sources.Count;

		// Appends modifiers for the boxes already cached, so an incremental build keeps earlier
		// cleanup regions.
		NavMeshUtilities.AddModifiers(sources, m_cleanupData, localToWorld, m_voxelOffset, m_voxelExtraSize, 1);

		var sourcesBounds = NavMeshUtilities.CalculateWorldBounds(sources, transform, 0.1f);
		// Use unscaled bounds - this differs in behaviour from e.g. collider components.
		// But is similar to reflection probe and terrain behaviours.
		m_navMeshData.position = transform.position;
		m_navMeshData.rotation = transform.rotation;
		// The settings are captured once and passed to the completion handler, so the first and
		// second builds use identical settings.
		var settings = EffectiveSettings;
		AsyncOperation op = NavMeshBuilder.UpdateNavMeshDataAsync(m_navMeshData, settings, sources, sourcesBounds);
		op.completed += operation =>
		{
			OnBuildCompleted(m_navMeshData, settings, sources, connections, baseSourcesCount, sourcesBounds, localToWorld);
		};
		BackgroundTaskAsyncHelper.AddBackgroundTask(op, $"NavMesh {m_navMeshData.name}");
	}

	/// <summary>
	/// Marks the data dirty and repaints the view. A negative MaxIslandCount stops the method
	/// there, which disables cleanup.
	/// </summary>
	void OnBuildCompleted(NavMeshData data, NavMeshBuildSettings settings, List<NavMeshBuildSource> sources, NavMeshCleanupConnection[] connections,
		int baseSourcesCount, Bounds sourcesBounds, Matrix4x4 localToWorld)
	{
		EditorUtils.SetDirty(data);
		EditorUtils.RepaintSceneView();

		if (m_cleanupSettings.MaxIslandCount < 0)
		{
			return;
		}

		using (var progress = EditorUtils.ProgressBar("Calculating...", "Preparing Triangulation", false, 0))
		{
			// calculate islands from just navmesh
			// disable other navmesh data temporarily to get rid of remains from previous cleanups
			RemoveNavMeshData();
			VoxelClustering voxelClustering;
			// The try/finally restores every NavMesh registration even on the early return or an
			// exception. The cleanup steps after it run only when islands exceed the limit.
			try
			{
				// With everything else removed, this surface's data is the only NavMesh that the
				// triangulation sees.
				AddData(m_updatePosition);
				CalculateLocalIslands(progress, localToWorld, connections, out var triangulation, out var islands);
				if (islands.IslandCount <= m_cleanupSettings.MaxIslandCount)
				{
					return;
				}

				progress.Update("Calculating voxels", 0.5f);

				voxelClustering = new VoxelClustering(256);
				// Only islands from index MaxIslandCount onward are voxelized: with a limit of 1
				// and 4 islands, islands 1, 2 and 3 are added.
				for (var i = m_cleanupSettings.MaxIslandCount; i < islands.IslandCount; i++)
				{
					if (m_cleanupSettings.PreciseTriangleCoverage)
					{
						AddIslandPrecise(voxelClustering, triangulation, islands[i], localToWorld, m_cleanupSettings.VoxelSize, m_cleanupSettings.TriangleExpand, m_cleanupSettings.PreciseSampleDistance);
					}
					else
					{
						NavMeshCleanupUtilities.AddIsland(voxelClustering, triangulation, islands[i], m_cleanupSettings.VoxelSize, m_cleanupSettings.TriangleExpand);
					}
				}
			}
			finally
			{
				RestoreNavMeshData();
			}
			progress.Update("Shaving voxels", 0.6f);
			// Shaving runs before the cached boxes are added, so it affects only the newly found
			// voxels.
			voxelClustering.Shave(m_cleanupSettings.VoxelShave);

			progress.Update("Merging voxels", 0.75f);

			PrepareVoxelData();

			// Earlier boxes are merged in, so cleanup regions from previous builds persist.
			foreach (var box in m_cleanupData.Boxes)
			{
				voxelClustering.AddInput(box);
			}
			// Stores the voxel size next to the boxes, so Build can detect a grid mismatch later.
			m_cleanupData.VoxelSize = m_cleanupSettings.VoxelSize;
			m_cleanupData.Boxes = voxelClustering.FindSegments(m_cleanupSettings.OptimizationMethod, m_cleanupSettings.OptimizationMergeIteration).ToArray();
			EditorUtils.SetDirty(m_cleanupData);

			progress.Update("Finishing", 0.9f);
			// Drops the modifiers that Build appended, back to the recorded geometry count, before
			// appending modifiers for the updated boxes.
			while (sources.Count > baseSourcesCount)
			{
				sources.RemoveAt(sources.Count - 1);
			}

			NavMeshUtilities.AddModifiers(sources, m_cleanupData, localToWorld, m_voxelOffset, m_voxelExtraSize, 1);
			// The second build reuses the bounds computed before cleanup.
			AsyncOperation op = NavMeshBuilder.UpdateNavMeshDataAsync(data, settings, sources, sourcesBounds);
			op.completed += obj =>
			{
				OnFinalBuildCompleted(data);
			};
			BackgroundTaskAsyncHelper.AddBackgroundTask(op, $"NavMesh final {m_navMeshData.name}");
		}
	}

	static void OnFinalBuildCompleted(NavMeshData data)
	{
		EditorUtils.SetDirty(data);
		EditorUtils.RepaintSceneView();
	}

	void CalculateLocalIslands(ProgressBarToken progress, Matrix4x4 localToWorld, ArrayReader<NavMeshCleanupConnection> connections,
		out NavMeshTriangulation triangulation, out TriangleIslands islands)
	{
		// Triangulates every registered NavMesh, which at this point is only this surface. It
		// keeps the cleanup area mask and moves the vertices into surface-local space. It then
		// merges vertices closer than the threshold. Connections from links outside the NavMesh
		// are turned into extra adjacency for the island search.
		progress.Update("Triangulating NavMesh", 0.1f);
		triangulation = NavMesh.CalculateTriangulation();

		progress.Update("Filtering triangulation", 0.2f);
		triangulation.Filter(m_cleanupSettings.AreaMask);

		progress.Update("Transforming triangles", 0.3f);
		NavMeshCleanupUtilities.InverseTransform(triangulation.vertices, localToWorld);
		progress.Update("Cleaning triangle data", 0.3f);
		triangulation.Cleanup(m_cleanupSettings.VertexMergeThreshold);

		progress.Update("Add connections", 0.4f);
		var nonNavMeshConnections = triangulation.CalculateConnections(connections, localToWorld);

		progress.Update("Calculating islands", 0.5f);
		islands = new TriangleIslands(triangulation.indices, triangulation.vertices.Length, true, nonNavMeshConnections);
	}

	void RemoveNavMeshData()
	{
		// if link trackers are disabled, their NavMeshLink objects are immediately destroyed, which messes things when using ECS baker
		var linkTrackers = FindObjectsByType<NavMeshLinkTracking>(FindObjectsSortMode.None);
		// Unregisters link data through the trackers instead of disabling them; the existing
		// comment below gives the reason.
		foreach (var tracker in linkTrackers)
		{
			NavMeshLinkTracking.RemoveData(tracker);
		}
		NavMeshIsolationHelper.Isolate(null, 0);
		NavMesh.RemoveAllNavMeshData();
	}

	void RestoreNavMeshData()
	{
		// Toggling each active scene root runs OnDisable and OnEnable on its components, which
		// re-registers their NavMesh data, including this component's. Inactive roots are skipped.
		foreach (var root in SceneRootIterator.LoadedScenes)
		{
			if (root.activeSelf)
			{
				// act as the scene has just been loaded, so OnEnable are called on trackers
				root.SetActive(false);
				root.SetActive(true);
			}
		}
	}


	/// <summary>
	/// Finds the candidate voxel range for each triangle and keeps the voxels whose box, grown by
	/// triangleExpand, intersects the triangle. Each kept center is snapped to the NavMesh of that
	/// triangle's area, at half the sample distance first and then the full distance. The voxel
	/// recorded is the one nearest the sampled point, which can differ from the voxel that was
	/// tested.
	/// </summary>
	static void AddIslandPrecise(VoxelClustering clustering, NavMeshTriangulation triangulation, TriangleIslands.IslandInfo island, Matrix4x4 localToWorld,
		float voxelSize, Vector3 triangleExpand, float navMeshSampleDist)
	{
		var localToWorldInv = localToWorld.inverse;
		for (var i = 0; i < island.TriangleCount; i++)
		{
			island.GetTriangle(i, triangulation, out var v0, out var v1, out var v2, out var areaIndex);
			NavMeshCleanupUtilities.CalculateBounds(v0, v1, v2, voxelSize, triangleExpand, out var bmin, out var bmax);

			for (var x = bmin.x; x < bmax.x; x++)
			{
				for (var y = bmin.y; y < bmax.y; y++)
				{
					for (var z = bmin.z; z < bmax.z; z++)
					{
						// Voxel index times size is the voxel center: with a size of 0.5, index 3
						// covers 1.25..1.75.
						Vector3 voxelCenter = new Vector3(x, y, z) * voxelSize;
						if (Collisions.BoxIntersectsTriangle(new Bounds(voxelCenter, new Vector3(voxelSize, voxelSize, voxelSize) + triangleExpand), v0, v1, v2))
						{
							var voxelCenterWorld = localToWorld.MultiplyPoint(voxelCenter);
							if (NavMesh.SamplePosition(voxelCenterWorld, out var hit, navMeshSampleDist * 0.5f, 1 << areaIndex) ||
								NavMesh.SamplePosition(voxelCenterWorld, out hit, navMeshSampleDist, 1 << areaIndex))
							{
								Vector3 localPosition = localToWorldInv.MultiplyPoint(hit.position);
								clustering.AddInput(Vector3I.Round(localPosition / voxelSize));
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// If no asset is assigned, it creates one in memory, so the merge step always has a target.
	/// </summary>
	void PrepareVoxelData()
	{
		if (m_cleanupData == null)
		{
			m_cleanupData = ScriptableObject.CreateInstance<VoxelDataAsset>();
		}
	}
}

public static class NavMeshCleanSurfaceUpgradeUtility
{
	/// <summary>
	/// Does nothing and logs an error if the component already exists. Otherwise it adds the
	/// component with undo support and copies the settings with position tracking off. The ignore
	/// flags come only from the agent and obstacle options, so triggers are not ignored. Cleanup
	/// settings are copied only when a NavMeshExclusionBake is present, with precise coverage off.
	/// </summary>
	public static void Upgrade(NavMeshSurface surface)
	{
		if (surface.TryGetComponent<NavMeshCleanSurface>(out var existing))
		{
			Debug.LogError("NavMeshCleanSurface component already present, remove it first", surface.gameObject);
			return;
		}
		var newSurface = EditorUtils.RecordUndoAddComponent<NavMeshCleanSurface>(surface.gameObject);
		newSurface.NavMeshData = surface.navMeshData;
		newSurface.UpdatePosition = false;
		newSurface.AgentTypeId = surface.agentTypeID;
		newSurface.DefaultArea = surface.defaultArea;
		newSurface.VoxelSize = surface.voxelSize;
		newSurface.TileSize = surface.tileSize;
		newSurface.MinRegionArea = surface.minRegionArea;
		newSurface.Root = GetRoot(surface);
		newSurface.Geometry = surface.useGeometry;
		newSurface.LayerMask = surface.layerMask;
		newSurface.IgnoreFlags = NavMeshBuildIgnoreFlags.None;
		newSurface.IgnoreFlags |= surface.ignoreNavMeshAgent ? NavMeshBuildIgnoreFlags.Agents : 0;
		newSurface.IgnoreFlags |= surface.ignoreNavMeshObstacle ? NavMeshBuildIgnoreFlags.Obstacles : 0;

		if (surface.TryGetComponent<NavMeshExclusionBake>(out var existingExclusion))
		{
			newSurface.CleanupData = existingExclusion.Output;
			newSurface.CleanupSettings = new NavMeshCleanupSettings()
			{
				AreaMask = existingExclusion.AreaMask,
				MaxIslandCount = existingExclusion.MaxIslandCount,
				OptimizationMergeIteration = existingExclusion.OptimizationMergeIteration,
				OptimizationMethod = existingExclusion.OptimizationMethod,
				TriangleExpand = existingExclusion.TriangleExpand,
				VertexMergeThreshold = existingExclusion.VertexMergeThreshold,
				VoxelShave = existingExclusion.VoxelShave,
				VoxelSize = existingExclusion.VoxelSize,
				PreciseTriangleCoverage = false,
				PreciseSampleDistance = NavMeshCleanupSettings.Default.PreciseSampleDistance,
			};
		}
	}

	static Transform GetRoot(NavMeshSurface surface)
	{
		// Children maps to the surface's transform, and Volume logs an error and falls back to
		// that transform. Any other mode returns null.
		if (surface.collectObjects == CollectObjects.Children)
		{
			return surface.transform;
		}
		if (surface.collectObjects == CollectObjects.Volume)
		{
			Debug.LogError("NavMeshSurface uses Volume, which is not supported by NavMeshCleanSurface, using children instead", surface.gameObject);
		}
		else
		{
			return null;
		}
		return surface.transform;
	}
}
