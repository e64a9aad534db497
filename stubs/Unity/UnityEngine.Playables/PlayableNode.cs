// Stand-in for a playable of the Unity engine's PlayableGraph (internal): its behaviour, inputs, weights, time, speed, duration and play state.
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    internal sealed class PlayableNode
    {
        internal PlayableGraphData graph;
        internal PlayableBehaviour behaviour;
        internal readonly List<PlayableNode> inputs = new List<PlayableNode>();
        internal readonly List<float> weights = new List<float>();
        internal double time;
        internal double duration = double.MaxValue;
        internal double speed = 1.0;
        internal bool playing = true;
        internal bool propagateSetTime;
        internal bool destroyed;
        /// <summary>Whether OnBehaviourPlay was the last play-state callback the behaviour got.</summary>
        internal bool notifiedPlaying;
        internal int advancedStamp;

        internal PlayableNode(PlayableGraphData graph, PlayableBehaviour behaviour, int inputCount)
        {
            this.graph = graph;
            this.behaviour = behaviour;
            for (int i = 0; i < inputCount; i++)
            {
                inputs.Add(null);
                weights.Add(0f);
            }
            graph.nodes.Add(this);
        }

        internal void SetTime(double value)
        {
            time = value;
            if (propagateSetTime)
            {
                foreach (PlayableNode input in inputs)
                {
                    input?.SetTime(value);
                }
            }
        }

        /// <summary>
        /// Unity fails a Connect to an input port at or beyond the input count, or to one already
        /// in use; here missing ports are added, with null inputs and weight 0, and an existing
        /// input is replaced.
        /// </summary>
        internal void Connect(int inputIndex, PlayableNode source, float weight)
        {
            while (inputs.Count <= inputIndex)
            {
                inputs.Add(null);
                weights.Add(0f);
            }
            inputs[inputIndex] = source;
            weights[inputIndex] = weight;
        }
    }
}
