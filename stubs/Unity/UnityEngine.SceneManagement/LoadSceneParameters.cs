// Stand-in for the Unity engine's UnityEngine.SceneManagement.LoadSceneParameters: only the members that src/ calls.
namespace UnityEngine.SceneManagement
{
    public struct LoadSceneParameters
    {
        public LoadSceneMode loadSceneMode;

        public LoadSceneParameters(LoadSceneMode mode)
        {
            loadSceneMode = mode;
        }
    }
}
