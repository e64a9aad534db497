// Stand-in for the Unity engine's UnityEngine.Texture2D: holds its size and pixels.
namespace UnityEngine
{
    /// <summary>A 2D texture asset.</summary>
    public class Texture2D : Texture
    {
        private static Texture2D s_white;
        private readonly Color[] m_pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            m_pixels = new Color[width * height];
        }

        public int width { get; }
        public int height { get; }

        public static Texture2D whiteTexture
        {
            get
            {
                if (s_white == null)
                {
                    s_white = new Texture2D(4, 4, TextureFormat.RGBA32, false) { name = "UnityWhite" };
                    for (int i = 0; i < s_white.m_pixels.Length; i++)
                    {
                        s_white.m_pixels[i] = Color.white;
                    }
                }
                return s_white;
            }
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
