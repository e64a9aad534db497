// Stand-in for the Unity engine's UnityEngine.AvatarIKGoal.
namespace UnityEngine
{
    public enum AvatarIKGoal
    {
        RightFoot = 1,
        LeftHand = 2,
    }
}
