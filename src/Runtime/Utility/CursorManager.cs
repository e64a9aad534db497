/*
 * An asset that describes a cursor's visibility, lock state and image, with static helpers that
 * push such a state, or a fallback, to Unity's Cursor API.
 */
using UnityEngine;

namespace Rock
{
    /// <summary>
    /// Data describing cursor state.
    /// </summary>
    [CreateAssetMenu(menuName = "Game/Cursor Data")]
    public class CursorData : ScriptableObject
    {
        public bool Visible;
        public CursorLockMode Lock;
        public Texture2D Texture;
        public Vector2 Hotspot;
        public CursorMode Mode;

        public static void Apply(CursorData data)
        {
            if (data != null)
            {
                Cursor.visible = data.Visible;
                Cursor.lockState = data.Lock;
                Cursor.SetCursor(data.Texture, data.Hotspot, data.Mode);
            }
            else
            {
                // A null data argument means the system default: a visible, unlocked cursor with
                // the default image.
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
        }

        /// <summary>
        /// Hide the cursor.
        /// </summary>
        public static void SetHidden()
        {
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
    }
}
