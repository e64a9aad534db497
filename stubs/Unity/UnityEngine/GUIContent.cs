// Stand-in for the Unity engine's UnityEngine.GUIContent: only the members that src/ calls.
namespace UnityEngine
{
    /// <summary>Label content of a GUI element.</summary>
    public class GUIContent
    {
        public string text;
        public Texture image;
        public string tooltip;

        public GUIContent()
        {
        }

        public GUIContent(string text)
        {
            this.text = text;
        }
    }
}
