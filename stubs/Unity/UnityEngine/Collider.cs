// Stand-in for the Unity engine's UnityEngine.Collider: only the members that src/ calls.
namespace UnityEngine
{
    /// <summary>A physics shape; its world bounds are state that the physics queries read.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public Bounds bounds { get; set; }
    }
}
