// Stand-in for the Unity engine's UnityEngine.Mesh: only the members that src/ calls.
namespace UnityEngine
{
    /// <summary>Mesh data: state only.</summary>
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];

        /// <summary>The stand-in's mesh holds one index list: one sub-mesh.</summary>
        public int subMeshCount => 1;

        public uint GetIndexCount(int submesh) => (uint)triangles.Length;
    }
}
