// Stand-in for the Unity engine's UnityEngine.Experimental.Rendering.DefaultFormat: the default texture formats.
namespace UnityEngine.Experimental.Rendering
{
    public enum DefaultFormat
    {
        LDR,
        HDR,
    }
}
