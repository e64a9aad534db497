// Stand-in for the Unity engine's UnityEngine.Cursor: holds the cursor state that the code sets.
namespace UnityEngine
{
    /// <summary>The hardware cursor: visibility, lock state and the image last set.</summary>
    public static class Cursor
    {
        private static Texture2D s_texture;
        private static Vector2 s_hotspot;
        private static CursorMode s_mode;

        public static bool visible { get; set; } = true;

        public static CursorLockMode lockState { get; set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            s_texture = texture;
            s_hotspot = hotspot;
            s_mode = cursorMode;
        }

        internal static void Reset()
        {
            visible = true;
            lockState = CursorLockMode.None;
            SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
    }
}
