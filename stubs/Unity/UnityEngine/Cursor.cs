// Stand-in for the Unity engine's UnityEngine.Cursor: holds the visibility and lock state that the code sets.
namespace UnityEngine
{
    /// <summary>The hardware cursor: visibility and lock state; the image set is not kept.</summary>
    public static class Cursor
    {
        public static bool visible { get; set; } = true;

        public static CursorLockMode lockState { get; set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
        }

        internal static void Reset()
        {
            visible = true;
            lockState = CursorLockMode.None;
        }
    }
}
