// Stand-in for the Unity engine's UnityEngine.RenderTexture: holds its size, format and pixels (bottom row first);
// Graphics.Blit fills them, Texture2D.ReadPixels reads those of the active one.
using UnityEngine.Experimental.Rendering;

namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        internal readonly Color[] m_pixels;

        public RenderTexture(int width, int height, int depth, GraphicsFormat format)
        {
            this.width = width;
            this.height = height;
            graphicsFormat = format;
            m_pixels = new Color[width * height];
        }

        public static RenderTexture active { get; set; }

        public int width { get; }
        public int height { get; }
        public GraphicsFormat graphicsFormat { get; }
    }
}
