// Stand-in for the Unity engine's UnityEngine.Playables.IPlayable: a handle on a playable of a graph.
namespace UnityEngine.Playables
{
    public interface IPlayable
    {
        internal PlayableNode Node { get; }
    }
}
