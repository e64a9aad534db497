// Stand-in for the Unity engine's UnityEngine.Playables.PlayableBehaviour: the callbacks that the graph evaluation calls (hooks, empty in the base).
namespace UnityEngine.Playables
{
    public abstract class PlayableBehaviour
    {
        public virtual void PrepareFrame(Playable playable, FrameData info) { }

        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }

        public virtual void OnBehaviourPlay(Playable playable, FrameData info) { }

        public virtual void OnBehaviourPause(Playable playable, FrameData info) { }

        public virtual void OnPlayableDestroy(Playable playable) { }

        public virtual object Clone() => MemberwiseClone();
    }
}
