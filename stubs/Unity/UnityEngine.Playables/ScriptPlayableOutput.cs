// Stand-in for the Unity engine's UnityEngine.Playables.ScriptPlayableOutput: an output whose user data is the playerData of ProcessFrame.
namespace UnityEngine.Playables
{
    public struct ScriptPlayableOutput : IPlayableOutput
    {
        internal OutputNode m_node;

        OutputNode IPlayableOutput.Node => m_node;

        public static ScriptPlayableOutput Create(PlayableGraph graph, string name)
        {
            return new ScriptPlayableOutput { m_node = new OutputNode(graph.Data) };
        }

        public static implicit operator PlayableOutput(ScriptPlayableOutput output) => new PlayableOutput(output.m_node);
    }
}
