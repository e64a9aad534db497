// Stand-in for the Unity engine's UnityEngine.Experimental.Animations namespace: src imports it and calls nothing in it.
namespace UnityEngine.Experimental.Animations
{
    public static class AnimationPlayableOutputExtensions
    {
    }
}
