// Stand-in for the Unity UI package's UnityEngine.EventSystems.IEventSystemHandler: the marker base of event handlers (holds the namespace that files import).
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}
