// Stand-in for the Unity engine's UnityEngine.Animations.AnimationPlayableOutput: a graph output for an Animator (the target is not kept: no pose is applied).
using UnityEngine.Playables;

namespace UnityEngine.Animations
{
    public struct AnimationPlayableOutput : IPlayableOutput
    {
        internal OutputNode m_node;

        OutputNode IPlayableOutput.Node => m_node;

        public static AnimationPlayableOutput Create(PlayableGraph graph, string name, Animator target)
        {
            return new AnimationPlayableOutput { m_node = new OutputNode(graph.Data) };
        }
    }
}
