// Stand-in for the Unity engine's UnityEngine.AdditionalCanvasShaderChannels: vertex channels a canvas passes to shaders.
namespace UnityEngine
{
    [System.Flags]
    public enum AdditionalCanvasShaderChannels
    {
        TexCoord1 = 1,
    }
}
