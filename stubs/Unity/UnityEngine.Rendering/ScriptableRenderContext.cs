// Stand-in for the Unity engine's UnityEngine.Rendering.ScriptableRenderContext: the render pipeline's command context
// (passed to camera callbacks; nothing is recorded).
namespace UnityEngine.Rendering
{
    public struct ScriptableRenderContext
    {
    }
}
