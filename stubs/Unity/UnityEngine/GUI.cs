// Stand-in for the Unity engine's IMGUI (UnityEngine.GUI and its styles): holds the skin and styles; groups are not kept.
namespace UnityEngine
{
    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();

        /// <summary>
        /// Empty here; Unity makes controls inside the group relative to position and clips them to
        /// it.
        /// </summary>
        public static void BeginGroup(Rect position)
        {
        }

        public static void EndGroup()
        {
        }
    }

    public sealed class GUISkin
    {
        public GUIStyle box { get; } = new GUIStyle();
        public GUIStyle label { get; } = new GUIStyle { normal = { textColor = Color.white } };
    }

    public class GUIStyle
    {
        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
            alignment = other.alignment;
            padding = other.padding;
            margin = other.margin;
            wordWrap = other.wordWrap;
        }

        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public TextAnchor alignment { get; set; }
        public RectOffset padding { get; set; } = new RectOffset();
        public RectOffset margin { get; set; } = new RectOffset();
        public bool wordWrap { get; set; }
    }

    public sealed class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; }
    }

    public class RectOffset
    {
        public RectOffset()
        {
        }

        /// <summary>
        /// The values are dropped; Unity keeps them as left, right, top and bottom.
        /// </summary>
        public RectOffset(int left, int right, int top, int bottom)
        {
        }
    }

    public enum TextAnchor
    {
        MiddleCenter = 4,
    }

    public enum EventType
    {
        MouseUp = 1,
        Repaint = 7,
        Layout = 8,
    }

    /// <summary>The IMGUI event being processed; the frame runner sends Layout then Repaint to every OnGUI.</summary>
    public sealed class Event
    {
        public static Event current { get; set; }

        public EventType type { get; set; }
    }
}
