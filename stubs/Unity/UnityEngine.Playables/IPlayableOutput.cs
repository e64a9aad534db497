// Stand-in for the Unity engine's UnityEngine.Playables.IPlayableOutput: a handle on an output of a graph.
namespace UnityEngine.Playables
{
    public interface IPlayableOutput
    {
        internal OutputNode Node { get; }
    }
}
