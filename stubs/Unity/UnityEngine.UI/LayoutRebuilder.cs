// Stand-in for Unity's uGUI UnityEngine.UI.LayoutRebuilder: marking does nothing (no layout pass is modelled).
namespace UnityEngine.UI
{
    public class LayoutRebuilder
    {
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
        }
    }
}
