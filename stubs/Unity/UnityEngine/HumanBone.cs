// Stand-in for the Unity engine's UnityEngine.HumanBone: maps a human bone name (Unity's, e.g. "Left Thumb Proximal") to a transform name.
namespace UnityEngine
{
    /// <summary>
    /// Unity's HumanBone also carries a limit field; this stub has none.
    /// </summary>
    public struct HumanBone
    {
        public string boneName;
        public string humanName;
    }
}
