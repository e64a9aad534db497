// Stand-in for Unity's uGUI ExecuteEvents.EventFunction: calls one handler method of an interface.
namespace UnityEngine.EventSystems
{
    public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
}
