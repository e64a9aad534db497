// Stand-in for the Unity engine's UnityEngine.AvatarIKHint.
namespace UnityEngine
{
    public enum AvatarIKHint
    {
        LeftKnee,
        RightKnee,
        LeftElbow,
        RightElbow,
    }
}
