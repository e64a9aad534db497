// Stand-in for Unity's uGUI UnityEngine.EventSystems.BaseEventData: data of an event from an EventSystem.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }
}
