// Stand-in for the Unity engine's UnityEngine.AI.NavMesh: the NavMesh is the triangles of the added data, posed in
// the world; triangulation and SamplePosition compute from them.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public static class NavMesh
    {
        internal sealed class Added
        {
            public NavMeshData data;
            public Matrix4x4 pose;
        }

        internal static readonly List<Added> s_added = new List<Added>();

        public static NavMeshDataInstance AddNavMeshData(NavMeshData navMeshData, Vector3 position, Quaternion rotation)
        {
            var added = new Added { data = navMeshData, pose = Matrix4x4.TRS(position, rotation, Vector3.one) };
            s_added.Add(added);
            return new NavMeshDataInstance { m_added = added };
        }

        public static void RemoveAllNavMeshData()
        {
            s_added.Clear();
        }

        /// <summary>Settings of an agent type: the radius and slope of Unity's default humanoid agent.</summary>
        public static NavMeshBuildSettings GetSettingsByID(int agentTypeID)
        {
            // Every ID gets these same values in this stub; Unity returns settings with
            // agentTypeID -1 for an ID it does not know.
            return new NavMeshBuildSettings { agentTypeID = agentTypeID, agentRadius = 0.5f, agentSlope = 45, tileSize = 256, voxelSize = 0.5f / 3f, minRegionArea = 2 };
        }

        /// <summary>Every triangle of the added data in world space, three vertices a triangle.</summary>
        public static NavMeshTriangulation CalculateTriangulation()
        {
            s_added.RemoveAll(added => added.data == null);
            var vertices = new List<Vector3>();
            var areas = new List<int>();
            foreach (var added in s_added)
            {
                foreach (var vertex in added.data.m_vertices)
                {
                    vertices.Add(added.pose.MultiplyPoint(vertex));
                }
                areas.AddRange(added.data.m_areas);
            }
            // Each triangle gets its own three vertices, so the indices are just 0, 1, 2, …;
            // Unity's triangulation shares vertices between triangles. For example, two added
            // triangles give six vertices and the indices 0 to 5.
            var indices = new int[vertices.Count];
            for (var i = 0; i < indices.Length; i++)
            {
                indices[i] = i;
            }
            return new NavMeshTriangulation { vertices = vertices.ToArray(), indices = indices, areas = areas.ToArray() };
        }

        /// <summary>The nearest point of a triangle whose area is in areaMask, within maxDistance.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, distance = float.PositiveInfinity };
            var triangulation = CalculateTriangulation();
            // The agent type is never checked, so every added data answers any query; only
            // areaMask filters triangles.
            for (var t = 0; t < triangulation.areas.Length; t++)
            {
                if ((areaMask & (1 << triangulation.areas[t])) == 0)
                {
                    continue;
                }
                var point = ClosestPointOnTriangle(sourcePosition, triangulation.vertices[t * 3], triangulation.vertices[t * 3 + 1], triangulation.vertices[t * 3 + 2]);
                var distance = Vector3.Distance(point, sourcePosition);
                if (distance <= maxDistance && distance < hit.distance)
                {
                    hit = new NavMeshHit { position = point, distance = distance, mask = 1 << triangulation.areas[t], hit = true };
                }
            }
            return hit.hit;
        }

        static Vector3 ClosestPointOnTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
        {
            Vector3 ab = b - a, ac = c - a, ap = p - a;
            float d1 = Vector3.Dot(ab, ap), d2 = Vector3.Dot(ac, ap);
            if (d1 <= 0 && d2 <= 0) return a;
            Vector3 bp = p - b;
            float d3 = Vector3.Dot(ab, bp), d4 = Vector3.Dot(ac, bp);
            if (d3 >= 0 && d4 <= d3) return b;
            float vc = d1 * d4 - d3 * d2;
            if (vc <= 0 && d1 >= 0 && d3 <= 0) return a + ab * (d1 / (d1 - d3));
            Vector3 cp = p - c;
            float d5 = Vector3.Dot(ab, cp), d6 = Vector3.Dot(ac, cp);
            if (d6 >= 0 && d5 <= d6) return c;
            float vb = d5 * d2 - d1 * d6;
            if (vb <= 0 && d2 >= 0 && d6 <= 0) return a + ac * (d2 / (d2 - d6));
            float va = d3 * d6 - d5 * d4;
            if (va <= 0 && d4 - d3 >= 0 && d5 - d6 >= 0) return b + (c - b) * ((d4 - d3) / ((d4 - d3) + (d5 - d6)));
            float denom = 1f / (va + vb + vc);
            return a + ab * (vb * denom) + ac * (vc * denom);
        }
    }
}
