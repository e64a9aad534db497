// Stand-in for the Unity engine's UnityEngine.AnimatorOverrideController: a controller that overrides another.
namespace UnityEngine
{
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
    }
}
