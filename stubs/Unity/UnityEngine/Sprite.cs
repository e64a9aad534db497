// Stand-in for the Unity engine's UnityEngine.Sprite: only the members that src/ calls.
namespace UnityEngine
{
    /// <summary>A sprite: a region of a texture, with its pixels-per-unit.</summary>
    public sealed class Sprite : Object
    {
        private Texture2D m_texture;
        private Rect m_rect;
        private float m_pixelsPerUnit;

        private Sprite()
        {
        }

        public Texture2D texture => m_texture;

        public Rect rect => m_rect;

        public float pixelsPerUnit => m_pixelsPerUnit;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        /// <summary>Creates a sprite over the region of the texture (the pivot is not kept).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { m_texture = texture, m_rect = rect, m_pixelsPerUnit = pixelsPerUnit };
        }
    }
}
