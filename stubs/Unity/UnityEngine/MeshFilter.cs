// Stand-in for the Unity engine's UnityEngine.MeshFilter: only the members that src/ calls.
namespace UnityEngine
{
    /// <summary>Holds the mesh a renderer draws.</summary>
    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }
}
