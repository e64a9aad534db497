// Stand-in for the Unity engine's UnityEngine.AI.NavMeshBuilder: a simple build model. Walkable triangles are the
// upward faces of Box sources and the faces of Mesh sources no steeper than agentSlope, with the source's
// area; a ModifierBox changes the area of the triangles whose centre it holds (area 1, Not Walkable, removes them).
// The build completes at once.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public static class NavMeshBuilder
    {
        const int k_notWalkable = 1;

        public static AsyncOperation UpdateNavMeshDataAsync(NavMeshData data, NavMeshBuildSettings buildSettings, List<NavMeshBuildSource> sources, Bounds localBounds)
        {
            // A triangle is kept or dropped whole by its centre, while Unity cuts geometry at
            // localBounds.
            var worldToData = Matrix4x4.TRS(data.position, data.rotation, Vector3.one).inverse;
            // agentRadius, voxelSize, tileSize and minRegionArea are ignored: triangles are kept
            // as given. Unity voxelizes the sources and shrinks the walkable area by the agent
            // radius.
            var minUpY = Mathf.Cos(buildSettings.agentSlope * Mathf.Deg2Rad) - 1e-4f;
            var vertices = new List<Vector3>();
            var areas = new List<int>();
            foreach (var source in sources)
            {
                foreach (var triangle in Triangles(source))
                {
                    var normal = Vector3.Cross(triangle[1] - triangle[0], triangle[2] - triangle[0]).normalized;
                    var centre = (triangle[0] + triangle[1] + triangle[2]) / 3f;
                    var area = AreaAt(sources, centre, source.area);
                    if (normal.y < minUpY || area == k_notWalkable || !localBounds.Contains(worldToData.MultiplyPoint(centre)))
                    {
                        continue;
                    }
                    foreach (var vertex in triangle)
                    {
                        vertices.Add(worldToData.MultiplyPoint(vertex));
                    }
                    areas.Add(area);
                }
            }
            data.m_vertices = vertices.ToArray();
            data.m_areas = areas.ToArray();
            var operation = new AsyncOperation();
            operation.Complete();
            return operation;
        }

        /// <summary>Nothing to cancel: a build completes when it is started.</summary>
        public static void Cancel(NavMeshData data)
        {
        }

        /// <summary>Mesh sources of the MeshFilters (RenderMeshes) or Box sources of the Colliders (PhysicsColliders)
        /// on includedLayerMask, under root or in every loaded scene when root is null.</summary>
        public static void CollectSources(Transform root, int includedLayerMask, NavMeshCollectGeometry geometry, int defaultArea, List<NavMeshBuildMarkup> markups, List<NavMeshBuildSource> results)
        {
            results.Clear();
            var roots = new List<GameObject>();
            if (root != null)
            {
                roots.Add(root.gameObject);
            }
            else
            {
                for (var i = 0; i < SceneManagement.SceneManager.sceneCount; i++)
                {
                    roots.AddRange(SceneManagement.SceneManager.GetSceneAt(i).GetRootGameObjects());
                }
            }
            foreach (var top in roots)
            {
                if (geometry == NavMeshCollectGeometry.RenderMeshes)
                {
                    foreach (var filter in top.GetComponentsInChildren<MeshFilter>())
                    {
                        if ((includedLayerMask & (1 << filter.gameObject.layer)) != 0 && filter.sharedMesh != null)
                        {
                            results.Add(new NavMeshBuildSource { shape = NavMeshBuildSourceShape.Mesh, transform = filter.transform.localToWorldMatrix, sourceObject = filter.sharedMesh, component = filter, area = defaultArea });
                        }
                    }
                }
                else
                {
                    foreach (var collider in top.GetComponentsInChildren<Collider>())
                    {
                        if ((includedLayerMask & (1 << collider.gameObject.layer)) != 0 && collider.enabled)
                        {
                            var bounds = collider.bounds;
                            // Unity builds each collider from its own shape, such as a sphere,
                            // capsule or mesh. In this stub, every collider becomes an
                            // axis-aligned box of its world bounds, so rotation and shape are
                            // lost.
                            results.Add(new NavMeshBuildSource { shape = NavMeshBuildSourceShape.Box, transform = Matrix4x4.TRS(bounds.center, Quaternion.identity, Vector3.one), size = bounds.size, component = collider, area = defaultArea });
                        }
                    }
                }
            }
        }

        static IEnumerable<Vector3[]> Triangles(NavMeshBuildSource source)
        {
            if (source.shape == NavMeshBuildSourceShape.Box)
            {
                var h = source.size * 0.5f;
                var a = source.transform.MultiplyPoint(new Vector3(-h.x, h.y, -h.z));
                var b = source.transform.MultiplyPoint(new Vector3(-h.x, h.y, h.z));
                var c = source.transform.MultiplyPoint(new Vector3(h.x, h.y, h.z));
                var d = source.transform.MultiplyPoint(new Vector3(h.x, h.y, -h.z));
                yield return new[] { a, b, c };
                yield return new[] { a, c, d };
            }
            else if (source.shape == NavMeshBuildSourceShape.Mesh && source.sourceObject is Mesh mesh)
            {
                for (var i = 0; i + 2 < mesh.triangles.Length; i += 3)
                {
                    yield return new[] { source.transform.MultiplyPoint(mesh.vertices[mesh.triangles[i]]), source.transform.MultiplyPoint(mesh.vertices[mesh.triangles[i + 1]]), source.transform.MultiplyPoint(mesh.vertices[mesh.triangles[i + 2]]) };
                }
            }
        }

        static int AreaAt(List<NavMeshBuildSource> sources, Vector3 point, int area)
        {
            foreach (var source in sources)
            {
                if (source.shape == NavMeshBuildSourceShape.ModifierBox)
                {
                    var local = source.transform.inverse.MultiplyPoint(point);
                    if (Mathf.Abs(local.x) <= source.size.x * 0.5f && Mathf.Abs(local.y) <= source.size.y * 0.5f && Mathf.Abs(local.z) <= source.size.z * 0.5f)
                    {
                        area = source.area;
                    }
                }
            }
            return area;
        }
    }
}
