// Stand-in for the Unity engine's UnityEngine.Playables.INotification: a message pushed through a graph output.
namespace UnityEngine.Playables
{
    public interface INotification
    {
    }
}
