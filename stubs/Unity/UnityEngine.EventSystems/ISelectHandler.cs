// Stand-in for Unity's uGUI UnityEngine.EventSystems.ISelectHandler: receives the event that ExecuteEvents delivers.
namespace UnityEngine.EventSystems
{
    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }
}
