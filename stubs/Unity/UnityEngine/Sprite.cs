// Stand-in for the Unity engine's UnityEngine.Sprite: only the members that src/ calls.
namespace UnityEngine
{
    /// <summary>A sprite: a region of a texture.</summary>
    public sealed class Sprite : Object
    {
        private Texture2D m_texture;

        private Sprite()
        {
        }

        public Texture2D texture
        {
            get { return m_texture; }
        }

        /// <summary>Creates a sprite over the texture (rect and pivot are not kept).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { m_texture = texture };
        }
    }
}
