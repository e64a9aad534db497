/*
 * Rect is the base the other builders use; Send hands an event to every matching handler on the
 * target's GameObject through ExecuteEvents.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rock.Tests
{
    /// <summary>Builds UI objects as a scene would and delivers events as the EventSystem does.</summary>
    static class Ui
    {
        public static RectTransform Rect(string name, Transform parent, float width, float height, bool active = true)
        {
            var go = new GameObject(name);
            // Set before any component is added, so with active false a caller can configure
            // components before activation enables them.
            go.SetActive(active);
            var rect = go.AddComponent<RectTransform>();
            // Passing false keeps local values, so sizeDelta holds as given under any parent.
            rect.SetParent(parent, false);
            rect.sizeDelta = new Vector2(width, height);
            return rect;
        }

        public static Canvas Canvas(float width = 800, float height = 600)
        {
            return Rect("canvas", null, width, height).gameObject.AddComponent<Canvas>();
        }

        public static PointerEventData Pointer(PointerEventData.InputButton button = PointerEventData.InputButton.Left, float x = 0, float y = 0)
        {
            // Built with no EventSystem, so tests do not need one in the scene.
            return new PointerEventData(null) { button = button, position = new Vector2(x, y) };
        }

        public static void Send<T>(Component target, BaseEventData data, EventFunction<T> function) where T : IEventSystemHandler
        {
            ExecuteEvents.Execute(target.gameObject, data, function);
        }

        public static Sprite Sprite(float width, float height)
        {
            // The texture size is cut to whole pixels; the sprite covers all of it with its pivot
            // at the bottom-left.
            return UnityEngine.Sprite.Create(new Texture2D((int)width, (int)height), new UnityEngine.Rect(0, 0, width, height), Vector2.zero);
        }
    }
}
