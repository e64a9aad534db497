// Stand-in for the Unity engine's UnityEngine.Texture: only the members that src/ calls.
namespace UnityEngine
{
    /// <summary>Base of the texture assets: holds its pixel size.</summary>
    public class Texture : Object
    {
        private int m_anisoLevel = 1;
        private int m_width;
        private int m_height;

        protected Texture()
        {
        }

        public int anisoLevel
        {
            get { return m_anisoLevel; }
            set { m_anisoLevel = value; }
        }

        public virtual int width
        {
            get { return m_width; }
            set { m_width = value; }
        }

        public virtual int height
        {
            get { return m_height; }
            set { m_height = value; }
        }

        /// <summary>Size of one texel in UV units.</summary>
        public Vector2 texelSize => new Vector2(1f / width, 1f / height);
    }
}
