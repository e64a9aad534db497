// Stand-in for the Unity engine's UnityEngine.Playables.FrameData: what the evaluation tells a behaviour about the current frame.
namespace UnityEngine.Playables
{
    public struct FrameData
    {
        public enum EvaluationType
        {
            Evaluate,
            Playback,
        }

        internal FrameData(EvaluationType type, float deltaTime, PlayableOutput output)
        {
            evaluationType = type;
            this.deltaTime = deltaTime;
            this.output = output;
            effectiveWeight = 1f;
            effectiveSpeed = 1f;
        }

        public EvaluationType evaluationType { get; }
        public float deltaTime { get; }
        public PlayableOutput output { get; }
        public float effectiveWeight { get; internal set; }
        public float effectiveSpeed { get; internal set; }
    }
}
