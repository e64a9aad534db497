// Stand-in for the Unity engine's UnityEngine.Rendering.ShadowCastingMode: how a renderer casts shadows.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        On = 1,
        TwoSided = 2,
        ShadowsOnly = 3,
    }
}
