// Stand-in for Unity's uGUI UnityEngine.EventSystems.IPointerClickHandler: receives the event that ExecuteEvents delivers.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
