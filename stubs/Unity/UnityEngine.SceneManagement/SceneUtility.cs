// Stand-in for the Unity engine's UnityEngine.SceneManagement.SceneUtility: reads the build settings' scene list.
namespace UnityEngine.SceneManagement
{
    public static class SceneUtility
    {
        /// <summary>The path of the build settings' scene at the index, or "" when there is none.</summary>
        public static string GetScenePathByBuildIndex(int buildIndex)
        {
            return SceneManager.GetBuildScenePath(buildIndex);
        }
    }
}
