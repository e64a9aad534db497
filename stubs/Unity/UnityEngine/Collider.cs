// Stand-in for the Unity engine's UnityEngine.Collider: holds the state that src/ sets; no physics runs.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        /// <summary>The Rigidbody on the object or its nearest parent.</summary>
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        /// <summary>World bounds: state that the physics queries (PhysicsScene.OverlapSphere) read.</summary>
        public Bounds bounds { get; set; }
    }
}
