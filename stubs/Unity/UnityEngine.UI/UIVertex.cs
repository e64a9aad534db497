// Stand-in for Unity's uGUI UnityEngine.UI.UIVertex: one vertex of a UI mesh.
namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector4 uv0;
        public Vector4 uv1;
    }
}
