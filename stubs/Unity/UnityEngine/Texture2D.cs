// Stand-in for the Unity engine's UnityEngine.Texture2D: only the members that src/ calls; mip streaming keeps the requested level.
namespace UnityEngine
{
    /// <summary>A 2D texture asset.</summary>
    public class Texture2D : Texture
    {
        private static Texture2D s_whiteTexture;
        private bool m_streamingMipmaps;
        private int m_requestedMipmapLevel = -1;

        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>The engine's 4x4 white texture.</summary>
        public static Texture2D whiteTexture => s_whiteTexture ??= new Texture2D(4, 4) { name = "UnityWhite" };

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
    }
}
