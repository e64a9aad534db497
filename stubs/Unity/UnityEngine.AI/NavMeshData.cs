// Stand-in for the Unity engine's UnityEngine.AI.NavMeshData: holds the triangles that NavMeshBuilder computed.
namespace UnityEngine.AI
{
    /// <summary>Built NavMesh: triangles in the data's own frame (position, rotation).</summary>
    public sealed class NavMeshData : Object
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;

        internal Vector3[] m_vertices = new Vector3[0];
        internal int[] m_areas = new int[0];
    }

    /// <summary>Handle of NavMesh data added to the NavMesh at a pose.</summary>
    public struct NavMeshDataInstance
    {
        internal NavMesh.Added m_added;

        public bool valid => m_added != null && NavMesh.s_added.Contains(m_added);

        /// <summary>Not kept: nothing reads the owner back.</summary>
        public Object owner
        {
            set { }
        }

        public void Remove()
        {
            NavMesh.s_added.Remove(m_added);
        }
    }
}
