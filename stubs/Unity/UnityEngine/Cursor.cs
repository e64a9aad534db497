// Stand-in for the Unity engine's UnityEngine.Cursor: holds the visibility, lock state and image that the code sets.
namespace UnityEngine
{
    /// <summary>The hardware cursor: visibility, lock state and the image last set (texture, hotspot, mode).</summary>
    public static class Cursor
    {
        public static bool visible { get; set; } = true;

        public static CursorLockMode lockState { get; set; }

        /// <summary>Read-back for tests: the image last given to SetCursor.</summary>
        public static (Texture2D texture, Vector2 hotspot, CursorMode mode) image { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            image = (texture, hotspot, cursorMode);
        }

        internal static void Reset()
        {
            visible = true;
            lockState = CursorLockMode.None;
            image = default;
        }
    }
}
