// Stand-in for the Unity engine's UnityEngine.Texture2D: holds its size and the pixels of each mip level (bottom row
// first); Apply rebuilds the smaller mips by 2×2 box averaging. Mip streaming keeps the requested level.
using UnityEngine.Experimental.Rendering;

namespace UnityEngine
{
    /// <summary>A 2D texture asset.</summary>
    public class Texture2D : Texture
    {
        private static Texture2D s_white;
        private readonly Color[][] m_mips;
        /// <summary>
        /// Nothing sets this field, so streamingMipmaps is always false here, whereas in Unity it
        /// follows the texture's import settings.
        /// </summary>
        private bool m_streamingMipmaps;
        private int m_requestedMipmapLevel = -1;

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// The format is ignored and every mip holds Color values, whereas Unity stores the pixels
        /// in the given format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            int count = 1;
            while (mipChain && (width | height) >> count != 0)
            {
                count++;
            }
            m_mips = new Color[count][];
            for (int mip = 0; mip < count; mip++)
            {
                m_mips[mip] = new Color[MipWidth(mip) * MipHeight(mip)];
            }
        }

        public Texture2D(int width, int height, GraphicsFormat format, TextureCreationFlags flags)
            : this(width, height, TextureFormat.RGBA32, (flags & TextureCreationFlags.MipChain) != 0)
        {
        }

        public int mipmapCount => m_mips.Length;

        public static Texture2D whiteTexture
        {
            get
            {
                if (s_white == null)
                {
                    s_white = new Texture2D(4, 4, TextureFormat.RGBA32, false) { name = "UnityWhite" };
                    for (int i = 0; i < s_white.m_mips[0].Length; i++)
                    {
                        s_white.m_mips[0][i] = Color.white;
                    }
                }
                return s_white;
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

        private int MipWidth(int mip) => System.Math.Max(1, width >> mip);
        private int MipHeight(int mip) => System.Math.Max(1, height >> mip);

        public void SetPixel(int x, int y, Color color)
        {
            m_mips[0][y * width + x] = color;
        }

        public Color[] GetPixels(int miplevel = 0) => (Color[])m_mips[miplevel].Clone();

        public void SetPixels(Color[] colors, int miplevel = 0) => colors.CopyTo(m_mips[miplevel], 0);

        public Color32[] GetPixels32(int miplevel = 0) => System.Array.ConvertAll(m_mips[miplevel], c => (Color32)c);

        public void SetPixels32(Color32[] colors, int miplevel = 0) => SetPixels(System.Array.ConvertAll(colors, c => (Color)c), miplevel);

        /// <summary>Copies the source rectangle of RenderTexture.active to (destX, destY) of the first mip.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            // With no active render texture Unity reads from the screen, but here rt is null and
            // the read throws.
            var rt = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    m_mips[0][(destY + y) * width + destX + x] = rt.m_pixels[((int)source.y + y) * rt.width + (int)source.x + x];
                }
            }
        }

        /// <summary>Uploads the pixels to the GPU (there is none); the smaller mips are rebuilt when asked.</summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
        {
            // makeNoLongerReadable is ignored, so the pixels stay readable, unlike in Unity, where
            // true frees the CPU copy.
            for (int mip = 1; updateMipmaps && mip < m_mips.Length; mip++)
            {
                int upperWidth = MipWidth(mip - 1), upperHeight = MipHeight(mip - 1);
                for (int y = 0; y < MipHeight(mip); y++)
                {
                    for (int x = 0; x < MipWidth(mip); x++)
                    {
                        Color sum = default;
                        for (int i = 0; i < 4; i++)
                        {
                            int ux = System.Math.Min(x * 2 + (i & 1), upperWidth - 1), uy = System.Math.Min(y * 2 + (i >> 1), upperHeight - 1);
                            sum += m_mips[mip - 1][uy * upperWidth + ux];
                        }
                        m_mips[mip][y * MipWidth(mip) + x] = sum * 0.25f;
                    }
                }
            }
        }
    }

    public enum TextureFormat
    {
        RGBA32 = 4,
        ARGB32 = 5,
    }
}
