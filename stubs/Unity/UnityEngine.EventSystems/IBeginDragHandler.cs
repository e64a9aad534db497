// Stand-in for Unity's uGUI UnityEngine.EventSystems.IBeginDragHandler: receives the event that ExecuteEvents delivers.
namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }
}
