// Stand-in for the Unity engine's UnityEngine.SceneManagement.LoadSceneMode: only the members that src/ calls.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }
}
