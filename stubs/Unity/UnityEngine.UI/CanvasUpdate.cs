// Stand-in for Unity's uGUI UnityEngine.UI.CanvasUpdate: the stages of a canvas rebuild.
namespace UnityEngine.UI
{
    public enum CanvasUpdate
    {
        PreRender = 3,
    }
}
