// Stand-in for the Unity engine's UnityEngine.TrailRenderer: holds its emitting flag; nothing is drawn.
namespace UnityEngine
{
    public class TrailRenderer : Renderer
    {
        public bool emitting { get; set; } = true;
    }
}
