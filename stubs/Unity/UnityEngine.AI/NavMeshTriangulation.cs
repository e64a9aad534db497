// Stand-in for the Unity engine's UnityEngine.AI.NavMeshTriangulation: only the members that src/ calls.
namespace UnityEngine.AI
{
    /// <summary>Triangles of a NavMesh: vertices, three indices per triangle and an area per triangle.</summary>
    public struct NavMeshTriangulation
    {
        public Vector3[] vertices;
        public int[] indices;
        public int[] areas;
    }
}
