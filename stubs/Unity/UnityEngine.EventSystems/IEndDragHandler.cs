// Stand-in for Unity's uGUI UnityEngine.EventSystems.IEndDragHandler: receives the event that ExecuteEvents delivers.
namespace UnityEngine.EventSystems
{
    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
