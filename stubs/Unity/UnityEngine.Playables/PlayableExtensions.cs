// Stand-in for the Unity engine's UnityEngine.Playables.PlayableExtensions: time, duration, speed, play state and inputs of a playable.
using System;

namespace UnityEngine.Playables
{
    public static class PlayableExtensions
    {
        private static PlayableNode Valid<U>(U playable) where U : struct, IPlayable
        {
            return playable.IsValid() ? playable.Node : throw new InvalidOperationException("The Playable is invalid.");
        }

        public static bool IsValid<U>(this U playable) where U : struct, IPlayable => playable.Node != null && !playable.Node.destroyed;

        public static PlayableGraph GetGraph<U>(this U playable) where U : struct, IPlayable => new PlayableGraph { m_data = Valid(playable).graph };

        public static double GetTime<U>(this U playable) where U : struct, IPlayable => Valid(playable).time;

        /// <summary>Sets the local time, and the inputs' too when the playable propagates it.</summary>
        public static void SetTime<U>(this U playable, double value) where U : struct, IPlayable => Valid(playable).SetTime(value);

        public static double GetDuration<U>(this U playable) where U : struct, IPlayable => Valid(playable).duration;

        public static void SetDuration<U>(this U playable, double value) where U : struct, IPlayable => Valid(playable).duration = value;

        public static void SetSpeed<U>(this U playable, double value) where U : struct, IPlayable => Valid(playable).speed = value;

        public static void Play<U>(this U playable) where U : struct, IPlayable => Valid(playable).playing = true;

        public static void Pause<U>(this U playable) where U : struct, IPlayable => Valid(playable).playing = false;

        public static void SetPropagateSetTime<U>(this U playable, bool value) where U : struct, IPlayable => Valid(playable).propagateSetTime = value;

        public static int GetInputCount<U>(this U playable) where U : struct, IPlayable => Valid(playable).inputs.Count;

        public static Playable GetInput<U>(this U playable, int inputIndex) where U : struct, IPlayable => new Playable(Valid(playable).inputs[inputIndex]);

        public static float GetInputWeight<U>(this U playable, int inputIndex) where U : struct, IPlayable => Valid(playable).weights[inputIndex];

        public static void SetInputWeight<U>(this U playable, int inputIndex, float weight) where U : struct, IPlayable => Valid(playable).weights[inputIndex] = weight;

        public static void ConnectInput<U, V>(this U playable, int inputIndex, V sourcePlayable, int sourceOutputIndex, float weight)
            where U : struct, IPlayable
            where V : struct, IPlayable
        {
            // The sourceOutputIndex argument is ignored in this stub, while Unity connects that
            // output port of the source.
            Valid(playable).Connect(inputIndex, Valid(sourcePlayable), weight);
        }
    }
}
