// Stand-in for the Unity engine's UnityEngine.Experimental.Rendering.TextureCreationFlags: texture creation options.
namespace UnityEngine.Experimental.Rendering
{
    [System.Flags]
    public enum TextureCreationFlags
    {
        None = 0,
        MipChain = 1,
    }
}
