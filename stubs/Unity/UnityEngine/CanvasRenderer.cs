// Stand-in for the Unity engine's UnityEngine.CanvasRenderer: keeps the last mesh a Graphic built.
namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        private Mesh m_mesh;

        public Mesh GetMesh()
        {
            return m_mesh;
        }

        public void SetMesh(Mesh mesh)
        {
            m_mesh = mesh;
        }
    }
}
