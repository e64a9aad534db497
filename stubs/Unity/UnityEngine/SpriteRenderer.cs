// Stand-in for the Unity engine's UnityEngine.SpriteRenderer: holds the sprite that src/ sets; nothing is drawn.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }
}
