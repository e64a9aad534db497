// Stand-in for Unity's uGUI UnityEngine.EventSystems.IDeselectHandler: receives the event that ExecuteEvents delivers.
namespace UnityEngine.EventSystems
{
    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }
}
