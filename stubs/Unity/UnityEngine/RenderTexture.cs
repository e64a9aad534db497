// Stand-in for the Unity engine's UnityEngine.RenderTexture: holds its size and whether its GPU surface is created.
using UnityEngine.Experimental.Rendering;

namespace UnityEngine
{
    /// <summary>A texture rendered into; the surface is created on first use or Create and freed by Release.</summary>
    public class RenderTexture : Texture
    {
        private bool m_created;

        public RenderTexture(int width, int height, int depth, DefaultFormat format)
        {
            this.width = width;
            this.height = height;
        }

        public bool IsCreated()
        {
            return m_created;
        }

        public bool Create()
        {
            m_created = true;
            return true;
        }

        public void Release()
        {
            m_created = false;
        }
    }
}
