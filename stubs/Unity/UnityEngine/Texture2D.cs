// Stand-in for the Unity engine's UnityEngine.Texture2D: holds its size and pixels; mip streaming keeps the requested level.
namespace UnityEngine
{
    /// <summary>A 2D texture asset.</summary>
    public class Texture2D : Texture
    {
        private static Texture2D s_whiteTexture;
        private bool m_streamingMipmaps;
        private int m_requestedMipmapLevel = -1;
        private Color[] m_pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_pixels = new Color[width * height];
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
            : this(width, height)
        {
        }

        /// <summary>The engine's 4x4 white texture.</summary>
        public static Texture2D whiteTexture
        {
            get
            {
                if (s_whiteTexture == null)
                {
                    s_whiteTexture = new Texture2D(4, 4) { name = "UnityWhite" };
                    for (int i = 0; i < s_whiteTexture.m_pixels.Length; i++)
                    {
                        s_whiteTexture.m_pixels[i] = Color.white;
                    }
                }
                return s_whiteTexture;
            }
        }

        /// <summary>Set by the texture's import settings.</summary>
        public bool streamingMipmaps => m_streamingMipmaps;

        /// <summary>Mip level requested by a script; -1 when none is.</summary>
        public int requestedMipmapLevel
        {
            get { return m_requestedMipmapLevel; }
            set { m_requestedMipmapLevel = value; }
        }

        public void ClearRequestedMipmapLevel()
        {
            m_requestedMipmapLevel = -1;
        }

        public void SetPixel(int x, int y, Color color)
        {
            m_pixels[y * width + x] = color;
        }

        /// <summary>Uploads the pixels to the GPU: there is none.</summary>
        public void Apply()
        {
        }
    }

    public enum TextureFormat
    {
        RGBA32 = 4,
        ARGB32 = 5,
    }
}
