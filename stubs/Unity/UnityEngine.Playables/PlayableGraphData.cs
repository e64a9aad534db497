// Stand-in for the Unity engine's playable graph state (internal): its playables and outputs, play state, and the evaluation that ticks GameTime graphs each frame.
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    internal sealed class PlayableGraphData
    {
        private static readonly List<PlayableGraphData> s_live = new List<PlayableGraphData>();

        internal readonly List<PlayableNode> nodes = new List<PlayableNode>();
        internal readonly List<OutputNode> outputs = new List<OutputNode>();
        internal DirectorUpdateMode mode = DirectorUpdateMode.GameTime;
        internal bool playing;
        internal bool destroyed;
        private int m_stamp;

        internal PlayableGraphData()
        {
            s_live.Add(this);
        }

        /// <summary>The frame step (PreLateUpdate.DirectorUpdateAnimationBegin): every playing GameTime graph plays back Time.deltaTime.</summary>
        internal static void Tick()
        {
            foreach (PlayableGraphData graph in s_live.ToArray())
            {
                if (graph.playing && !graph.destroyed && graph.mode == DirectorUpdateMode.GameTime)
                {
                    graph.Evaluate(FrameData.EvaluationType.Playback, Time.deltaTime);
                }
            }
        }

        internal static void ResetAll()
        {
            s_live.Clear();
        }

        /// <summary>PrepareFrame (then local time advances) and ProcessFrame down each output's tree; then the pushed notifications reach the receivers.</summary>
        internal void Evaluate(FrameData.EvaluationType type, float deltaTime)
        {
            m_stamp++;
            foreach (bool prepare in new[] { true, false })
            {
                foreach (OutputNode output in outputs.ToArray())
                {
                    if (output.source != null)
                    {
                        Visit(output.source, output, new FrameData(type, deltaTime, new PlayableOutput(output)), true, prepare);
                    }
                }
            }
            foreach (OutputNode output in outputs.ToArray())
            {
                var pending = output.pending.ToArray();
                output.pending.Clear();
                foreach (var (origin, notification, context) in pending)
                {
                    foreach (INotificationReceiver receiver in output.receivers.ToArray())
                    {
                        receiver.OnNotify(origin, notification, context);
                    }
                }
            }
        }

        private void Visit(PlayableNode node, OutputNode output, FrameData info, bool chainPlaying, bool prepare)
        {
            chainPlaying &= node.playing;
            info.effectiveSpeed *= (float)node.speed;
            Playable playable = new Playable(node);
            if (prepare)
            {
                bool active = playing && chainPlaying;
                if (active != node.notifiedPlaying)
                {
                    node.notifiedPlaying = active;
                    if (active)
                    {
                        node.behaviour?.OnBehaviourPlay(playable, info);
                    }
                    else
                    {
                        node.behaviour?.OnBehaviourPause(playable, info);
                    }
                }
                node.behaviour?.PrepareFrame(playable, info);
                if (chainPlaying && node.advancedStamp != m_stamp)
                {
                    node.advancedStamp = m_stamp;
                    node.time += (double)info.deltaTime * info.effectiveSpeed;
                }
            }
            else
            {
                node.behaviour?.ProcessFrame(playable, info, output.userData);
            }
            float weight = info.effectiveWeight;
            for (int i = 0; i < node.inputs.Count; i++)
            {
                if (node.inputs[i] != null)
                {
                    info.effectiveWeight = weight * node.weights[i];
                    Visit(node.inputs[i], output, info, chainPlaying, prepare);
                }
            }
        }

        /// <summary>Stopping the graph pauses every behaviour that was told it plays.</summary>
        internal void Stop()
        {
            // Unity also calls OnGraphStop on each behaviour when the graph stops, and
            // OnGraphStart when it starts; this stub calls only OnBehaviourPause, and only on
            // nodes whose last callback was OnBehaviourPlay.
            playing = false;
            foreach (OutputNode output in outputs.ToArray())
            {
                if (output.source != null)
                {
                    Pause(output.source, new FrameData(FrameData.EvaluationType.Playback, 0f, new PlayableOutput(output)));
                }
            }
        }

        private static void Pause(PlayableNode node, FrameData info)
        {
            if (node.notifiedPlaying)
            {
                node.notifiedPlaying = false;
                node.behaviour?.OnBehaviourPause(new Playable(node), info);
            }
            foreach (PlayableNode input in node.inputs)
            {
                if (input != null)
                {
                    Pause(input, info);
                }
            }
        }

        internal void Destroy()
        {
            Stop();
            foreach (PlayableNode node in nodes)
            {
                node.behaviour?.OnPlayableDestroy(new Playable(node));
                node.destroyed = true;
            }
            destroyed = true;
            s_live.Remove(this);
        }
    }
}
