// Stand-in for the Unity engine's UnityEngine.Animations.AnimationStream: the stream of an Animator opened by OpenAnimationStream.
namespace UnityEngine.Animations
{
    public struct AnimationStream
    {
        internal Animator m_animator;

        public AnimationHumanStream AsHuman() => new AnimationHumanStream { m_animator = m_animator };
    }
}
