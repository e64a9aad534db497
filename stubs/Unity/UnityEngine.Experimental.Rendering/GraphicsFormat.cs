// Stand-in for the Unity engine's UnityEngine.Experimental.Rendering.GraphicsFormat: texel formats.
namespace UnityEngine.Experimental.Rendering
{
    public enum GraphicsFormat
    {
        R8G8B8A8_UNorm = 8,
        R32G32B32A32_SFloat = 52,
    }
}
