// Stand-in for the Unity engine's UnityEngine.Texture: only the members that src/ calls.
namespace UnityEngine
{
    /// <summary>Base of the texture assets.</summary>
    public class Texture : Object
    {
        private int m_anisoLevel = 1;

        protected Texture()
        {
        }

        public int anisoLevel
        {
            get { return m_anisoLevel; }
            set { m_anisoLevel = value; }
        }
    }
}
