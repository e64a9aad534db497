// Stand-in for the Unity engine's UnityEngine.AnimatorControllerParameter: a parameter's name and its hash.
namespace UnityEngine
{
    public class AnimatorControllerParameter
    {
        public string name { get; set; }

        public int nameHash => Animator.StringToHash(name);
    }
}
