// Stand-in for the Unity engine's UnityEngine.Playables.PlayableGraph: a handle on a graph of playables and outputs that the frame runner ticks.
using System;

namespace UnityEngine.Playables
{
    public struct PlayableGraph
    {
        internal PlayableGraphData m_data;

        internal PlayableGraphData Data => IsValid() ? m_data : throw new InvalidOperationException("The PlayableGraph is invalid.");

        public static PlayableGraph Create(string name)
        {
            return new PlayableGraph { m_data = new PlayableGraphData() };
        }

        public bool IsValid() => m_data != null && !m_data.destroyed;

        public bool IsPlaying() => Data.playing;

        public void SetTimeUpdateMode(DirectorUpdateMode value) => Data.mode = value;

        public void Play() => Data.playing = true;

        public void Stop() => Data.Stop();

        /// <summary>Evaluates now, advancing the playing playables by deltaTime.</summary>
        public void Evaluate(float deltaTime = 0f) => Data.Evaluate(FrameData.EvaluationType.Evaluate, deltaTime);

        public void Destroy() => Data.Destroy();

        public bool Connect<U, V>(U source, int sourceOutputPort, V destination, int destinationInputPort)
            where U : struct, IPlayable
            where V : struct, IPlayable
        {
            destination.Node.Connect(destinationInputPort, source.Node, 0f);
            return true;
        }
    }
}
