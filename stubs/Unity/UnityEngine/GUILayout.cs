// Stand-in for the Unity engine's UnityEngine.GUILayout: labels are recorded in Drawn.Labels (in Repaint events);
// a button answers the click that Drawn.Click names.
namespace UnityEngine
{
    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect)
        {
            GUI.BeginGroup(screenRect);
        }

        public static void EndArea()
        {
            GUI.EndGroup();
        }

        public static void BeginVertical(GUIStyle style)
        {
        }

        public static void EndVertical()
        {
        }

        public static void Label(GUIContent content)
        {
            if (Event.current?.type == EventType.Repaint)
            {
                Drawn.Labels.Add(content.text);
            }
        }

        public static bool Button(string text)
        {
            if (Event.current?.type != EventType.MouseUp || Drawn.Click != text)
            {
                return false;
            }
            Drawn.Click = null;
            return true;
        }
    }
}
