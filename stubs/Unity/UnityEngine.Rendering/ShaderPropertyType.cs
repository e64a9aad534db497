// Stand-in for the Unity engine's UnityEngine.Rendering.ShaderPropertyType: only the members that src/ calls.
namespace UnityEngine.Rendering
{
    public enum ShaderPropertyType
    {
        Color = 0,
        Float = 2,
        Texture = 4,
    }
}
