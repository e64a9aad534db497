// Stand-in for the Unity engine's UnityEngine.RenderTexture: holds its size, format, pixels (bottom row first) and whether
// its GPU surface is created; Graphics.Blit fills the pixels, Texture2D.ReadPixels reads those of the active one.
using UnityEngine.Experimental.Rendering;

namespace UnityEngine
{
    /// <summary>A texture rendered into; the surface is created on first use or Create and freed by Release.</summary>
    public class RenderTexture : Texture
    {
        internal Color[] m_pixels;
        private bool m_created;

        public RenderTexture(int width, int height, int depth, GraphicsFormat format)
        {
            base.width = width;
            base.height = height;
            graphicsFormat = format;
            m_pixels = new Color[width * height];
        }

        public RenderTexture(int width, int height, int depth, DefaultFormat format)
            : this(width, height, depth, format == DefaultFormat.HDR ? GraphicsFormat.R32G32B32A32_SFloat : GraphicsFormat.R8G8B8A8_UNorm)
        {
        }

        public static RenderTexture active { get; set; }

        /// <summary>Settable before the surface is created; resizing clears the pixels.</summary>
        public override int width
        {
            get => base.width;
            set => (base.width, m_pixels) = (value, new Color[value * height]);
        }

        public override int height
        {
            get => base.height;
            set => (base.height, m_pixels) = (value, new Color[width * value]);
        }

        public GraphicsFormat graphicsFormat { get; }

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
