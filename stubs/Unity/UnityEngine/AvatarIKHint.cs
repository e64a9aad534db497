// Stand-in for the Unity engine's UnityEngine.AvatarIKHint.
namespace UnityEngine
{
    public enum AvatarIKHint
    {
        RightKnee = 1,
        LeftElbow = 2,
    }
}
