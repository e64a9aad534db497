// Stand-in for the Unity engine's UnityEngine.Rendering.ShaderPropertyType: only the members that src/ calls.
namespace UnityEngine.Rendering
{
    public enum ShaderPropertyType
    {
        Color,
        Vector,
        Float,
        Range,
        Texture,
        Int,
    }
}
