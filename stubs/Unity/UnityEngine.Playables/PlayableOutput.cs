// Stand-in for the Unity engine's UnityEngine.Playables.PlayableOutput: the untyped handle on a graph output.
namespace UnityEngine.Playables
{
    public struct PlayableOutput : IPlayableOutput
    {
        internal OutputNode m_node;

        internal PlayableOutput(OutputNode node)
        {
            m_node = node;
        }

        OutputNode IPlayableOutput.Node => m_node;
    }
}
