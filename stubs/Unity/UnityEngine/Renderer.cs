// Stand-in for the Unity engine's UnityEngine.Renderer: holds the state that src/ sets; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public Material sharedMaterial { get; set; }

        public Material[] sharedMaterials { get; set; } = new Material[0];
    }
}
