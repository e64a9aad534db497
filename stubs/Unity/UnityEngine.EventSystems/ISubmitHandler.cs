// Stand-in for Unity's uGUI UnityEngine.EventSystems.ISubmitHandler: receives the event that ExecuteEvents delivers.
namespace UnityEngine.EventSystems
{
    public interface ISubmitHandler : IEventSystemHandler
    {
        void OnSubmit(BaseEventData eventData);
    }
}
