// Stand-in for the Unity engine's UnityEngine.Animations.AnimationClipPlayable: a playable whose time the graph advances; no pose is sampled.
using UnityEngine.Playables;

namespace UnityEngine.Animations
{
    public struct AnimationClipPlayable : IPlayable
    {
        internal PlayableNode m_node;

        PlayableNode IPlayable.Node => m_node;

        public static AnimationClipPlayable Create(PlayableGraph graph, AnimationClip clip)
        {
            return new AnimationClipPlayable { m_node = new PlayableNode(graph.Data, null, 0) };
        }

        public static implicit operator Playable(AnimationClipPlayable playable) => new Playable(playable.m_node);
    }
}
