// Stand-in for the Unity engine's UnityEngine.RaycastHit: only the members that src/ calls.
namespace UnityEngine
{
    /// <summary>Result of a physics cast: the collider hit and the distance along the cast.</summary>
    public struct RaycastHit
    {
        /// <summary>Set by the physics queries that fill the hit.</summary>
        public Collider collider { get; set; }
        public float distance { get; set; }
    }
}
