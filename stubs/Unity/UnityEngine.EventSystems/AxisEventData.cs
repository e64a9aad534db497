// Stand-in for Unity's uGUI UnityEngine.EventSystems.AxisEventData: data of a navigation (move) event.
namespace UnityEngine.EventSystems
{
    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }
}
