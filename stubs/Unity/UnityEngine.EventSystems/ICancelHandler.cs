// Stand-in for Unity's uGUI UnityEngine.EventSystems.ICancelHandler: receives the event that ExecuteEvents delivers.
namespace UnityEngine.EventSystems
{
    public interface ICancelHandler : IEventSystemHandler
    {
        void OnCancel(BaseEventData eventData);
    }
}
