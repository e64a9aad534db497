/*
 * PropertyAttribute for list settings. Dragging and selection are on and the maximum indent is 4
 * by default. The params constructor stores column widths as given, and the parameterless
 * constructor leaves them null.
 */
using UnityEngine;

namespace Rock.Unity
{
    public class ReorderableListAttribute : PropertyAttribute
    {
        public bool Draggable = true;
        public bool AllowSelection = true;
        public bool SingleLine;
        public int MaxIndent = 4;
        public string Title;
        public float[] Widths;

        public ReorderableListAttribute()
        {
        }

        public ReorderableListAttribute(params float[] widths)
        {
            Widths = widths;
        }
    }
}
