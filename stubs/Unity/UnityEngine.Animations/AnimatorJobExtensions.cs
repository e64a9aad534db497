// Stand-in for the Unity engine's UnityEngine.Animations.AnimatorJobExtensions: opens an Animator's stream and binds transforms to handles.
namespace UnityEngine.Animations
{
    public static class AnimatorJobExtensions
    {
        public static void OpenAnimationStream(this Animator animator, ref AnimationStream stream)
        {
            stream.m_animator = animator;
        }

        public static TransformSceneHandle BindSceneTransform(this Animator animator, Transform transform)
        {
            return new TransformSceneHandle { m_transform = transform };
        }

        public static TransformStreamHandle BindStreamTransform(this Animator animator, Transform transform)
        {
            return new TransformStreamHandle { m_transform = transform };
        }
    }
}
