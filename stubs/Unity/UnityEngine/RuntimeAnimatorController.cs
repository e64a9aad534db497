// Stand-in for the Unity engine's UnityEngine.RuntimeAnimatorController: holds the clips of a controller.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        /// <summary>
        /// This can be set here, unlike Unity, where it is read-only.
        /// </summary>
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }
}
