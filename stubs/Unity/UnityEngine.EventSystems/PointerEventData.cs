// Stand-in for Unity's uGUI UnityEngine.EventSystems.PointerEventData: pointer button, screen position and dragged object.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2,
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public InputButton button { get; set; }

        public Vector2 position { get; set; }

        public GameObject pointerDrag { get; set; }
    }
}
