// Stand-in for the Unity engine's UnityEngine.AnimatorControllerParameterType: only the members that src/ calls.
namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9,
    }
}
