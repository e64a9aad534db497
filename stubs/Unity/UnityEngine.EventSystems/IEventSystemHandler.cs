// Stand-in for Unity's uGUI UnityEngine.EventSystems.IEventSystemHandler: base of the event handler interfaces.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}
