// Stand-in for the Unity engine's UnityEngine.Playables.DirectorUpdateMode: the clock a graph follows.
namespace UnityEngine.Playables
{
    public enum DirectorUpdateMode
    {
        GameTime = 1,
    }
}
