// Stand-in for the Unity engine's UnityEngine.PhysicsScene: only the members that src/ calls.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Physics world of a scene; queries test the bounds of the scene's active, enabled colliders.</summary>
    public struct PhysicsScene
    {
        private readonly Scene m_scene;

        internal PhysicsScene(Scene scene)
        {
            m_scene = scene;
        }

        /// <summary>Fills results with colliders on layerMask whose bounds touch the sphere; returns how many.</summary>
        public int OverlapSphere(Vector3 position, float radius, Collider[] results, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            var count = 0;
            foreach (var collider in Colliders(layerMask, queryTriggerInteraction))
            {
                if (count == results.Length)
                {
                    return count;
                }
                var bounds = collider.bounds;
                // Tests the collider's axis-aligned bounds rather than its shape, as Unity does,
                // so a sphere touching only the corner of a sphere collider's box counts as a hit
                // here.
                var closest = Vector3.Min(Vector3.Max(position, bounds.min), bounds.max);
                if ((closest - position).sqrMagnitude <= radius * radius)
                {
                    results[count++] = collider;
                }
            }
            return count;
        }

        public int Raycast(Vector3 origin, Vector3 direction, RaycastHit[] raycastHits, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return SphereCast(origin, 0, direction, raycastHits, maxDistance, layerMask, queryTriggerInteraction);
        }

        /// <summary>Fills results with the colliders whose bounds, grown by radius, the ray meets within maxDistance.</summary>
        public int SphereCast(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            var count = 0;
            direction = direction.normalized;
            foreach (var collider in Colliders(layerMask, queryTriggerInteraction))
            {
                if (count == results.Length)
                {
                    return count;
                }
                var bounds = collider.bounds;
                bounds.extents += Vector3.one * radius;
                float near = 0, far = maxDistance;
                for (var axis = 0; axis < 3 && near <= far; axis++)
                {
                    if (Mathf.Abs(direction[axis]) < 1e-8f)
                    {
                        near = origin[axis] < bounds.min[axis] || origin[axis] > bounds.max[axis] ? float.PositiveInfinity : near;
                        continue;
                    }
                    float t0 = (bounds.min[axis] - origin[axis]) / direction[axis], t1 = (bounds.max[axis] - origin[axis]) / direction[axis];
                    near = Mathf.Max(near, Mathf.Min(t0, t1));
                    far = Mathf.Min(far, Mathf.Max(t0, t1));
                }
                // A ray starting inside the grown bounds gets a hit at distance 0; Unity's casts
                // leave out colliders that enclose the origin.
                if (near <= far)
                {
                    // Only collider and distance are set; Unity also fills point and normal.
                    results[count++] = new RaycastHit { collider = collider, distance = near };
                }
            }
            return count;
        }

        /// <summary>The scene's active, enabled colliders on layerMask; triggers left out when queryTriggerInteraction is Ignore.</summary>
        private IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            foreach (var root in m_scene.GetRootGameObjects())
            {
                foreach (var collider in root.GetComponentsInChildren<Collider>())
                {
                    if (collider.enabled && (layerMask & (1 << collider.gameObject.layer)) != 0
                        && !(collider.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore))
                    {
                        yield return collider;
                    }
                }
            }
        }
    }
}
