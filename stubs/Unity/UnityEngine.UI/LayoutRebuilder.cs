// Stand-in for Unity's uGUI UnityEngine.UI.LayoutRebuilder: keeps the rects marked for a layout rebuild.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class LayoutRebuilder
    {
        internal static readonly HashSet<RectTransform> s_marked = new HashSet<RectTransform>();

        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            s_marked.Add(rect);
        }
    }
}
