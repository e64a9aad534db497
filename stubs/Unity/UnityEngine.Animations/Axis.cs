// Stand-in for the Unity engine's UnityEngine.Animations.Axis: axes a constraint acts on.
namespace UnityEngine.Animations
{
    [System.Flags]
    public enum Axis
    {
        X = 1,
        Y = 2,
        Z = 4,
    }
}
