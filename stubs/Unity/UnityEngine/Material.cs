// Stand-in for the Unity engine's UnityEngine.Material: holds its main texture.
namespace UnityEngine
{
    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }
}
