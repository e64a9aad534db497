// Stand-in for the Unity engine's UnityEngine.Playables.Playable: the untyped handle on a playable.
namespace UnityEngine.Playables
{
    public struct Playable : IPlayable
    {
        internal PlayableNode m_node;

        internal Playable(PlayableNode node)
        {
            m_node = node;
        }

        PlayableNode IPlayable.Node => m_node;

        /// <summary>A playable without behaviour, with inputCount empty inputs.</summary>
        public static Playable Create(PlayableGraph graph, int inputCount = 0)
        {
            return new Playable(new PlayableNode(graph.Data, null, inputCount));
        }
    }
}
