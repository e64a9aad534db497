// Stand-in for the Unity engine's UnityEngine.Rendering.GraphicsDeviceType: the graphics API kinds.
namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType
    {
        OpenGLES3 = 11,
        OpenGLCore = 17,
        Vulkan = 21,
    }
}
