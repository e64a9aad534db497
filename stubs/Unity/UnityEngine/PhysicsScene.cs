// Stand-in for the Unity engine's UnityEngine.PhysicsScene: only the members that src/ calls.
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
            foreach (var root in m_scene.GetRootGameObjects())
            {
                foreach (var collider in root.GetComponentsInChildren<Collider>())
                {
                    if (count == results.Length)
                    {
                        return count;
                    }
                    var bounds = collider.bounds;
                    var closest = Vector3.Min(Vector3.Max(position, bounds.min), bounds.max);
                    if (collider.enabled && (layerMask & (1 << collider.gameObject.layer)) != 0 && (closest - position).sqrMagnitude <= radius * radius)
                    {
                        results[count++] = collider;
                    }
                }
            }
            return count;
        }
    }
}
