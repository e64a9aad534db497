// Stand-in for Unity's uGUI UnityEngine.EventSystems.IDragHandler: receives the event that ExecuteEvents delivers.
namespace UnityEngine.EventSystems
{
    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
