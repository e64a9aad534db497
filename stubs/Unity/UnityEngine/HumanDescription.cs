// Stand-in for the Unity engine's UnityEngine.HumanDescription: the human bone mapping of an avatar.
namespace UnityEngine
{
    public struct HumanDescription
    {
        public HumanBone[] human;
    }
}
