// Stand-in for the Unity engine's UnityEngine.Playables.PlayState.
namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing,
    }
}
