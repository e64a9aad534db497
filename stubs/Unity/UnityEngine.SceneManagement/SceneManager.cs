// Stand-in for the Unity engine's UnityEngine.SceneManagement.SceneManager: only the members that src/ calls.
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>The list of loaded scenes. Loading creates an empty scene of that name, at once.</summary>
    public static class SceneManager
    {
        private static readonly List<SceneData> s_scenes = new List<SceneData>();
        private static readonly List<string> s_buildScenes = new List<string>();
        private static SceneData s_active;
        private static int s_nextHandle = 1;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        static SceneManager()
        {
            ResetScenes();
        }

        internal static SceneData ActiveSceneData => s_active;

        public static int sceneCount => s_scenes.Count;

        public static int sceneCountInBuildSettings => s_buildScenes.Count;

        internal static SceneData FindScene(int handle)
        {
            foreach (SceneData scene in s_scenes)
            {
                if (scene.m_handle == handle)
                {
                    return scene;
                }
            }
            return null;
        }

        /// <summary>Forgets every scene (no callbacks) and creates one empty active scene.</summary>
        internal static void ResetScenes()
        {
            s_scenes.Clear();
            s_buildScenes.Clear();
            // Unity starts in the first scene of the build settings; here the starting scene is
            // always empty, named SampleScene and has no path, since the build list was just
            // cleared.
            s_active = AddScene("SampleScene", "");
        }

        internal static void SetBuildScenes(string[] scenePaths)
        {
            s_buildScenes.Clear();
            s_buildScenes.AddRange(scenePaths);
        }

        private static SceneData AddScene(string name, string path)
        {
            for (int i = 0; i < s_buildScenes.Count; i++)
            {
                if (s_buildScenes[i] == path || Path.GetFileNameWithoutExtension(s_buildScenes[i]) == name)
                {
                    path = s_buildScenes[i];
                    break;
                }
            }
            SceneData scene = new SceneData(s_nextHandle++, name, path);
            s_scenes.Add(scene);
            return scene;
        }

        public static Scene GetSceneAt(int index)
        {
            return new Scene(s_scenes[index].m_handle);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(s_active != null ? s_active.m_handle : 0);
        }

        public static bool SetActiveScene(Scene scene)
        {
            SceneData data = scene.Data;
            if (data == null)
            {
                return false;
            }
            if (data != s_active)
            {
                Scene previous = GetActiveScene();
                s_active = data;
                activeSceneChanged?.Invoke(previous, scene);
            }
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (SceneData scene in s_scenes)
            {
                if (scene.m_name == name || scene.m_path == name)
                {
                    return new Scene(scene.m_handle);
                }
            }
            return new Scene(0);
        }

        /// <summary>The path of the build settings' scene at the index, or "" when there is none.</summary>
        internal static string GetBuildScenePath(int buildIndex)
        {
            return buildIndex >= 0 && buildIndex < s_buildScenes.Count ? s_buildScenes[buildIndex] : "";
        }

        /// <summary>
        /// Unity logs an error and loads nothing for a name that is not in the build settings, and
        /// defers LoadScene to the next frame; here any name makes a new empty scene, and
        /// sceneLoaded and activeSceneChanged fire before the call returns.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Load(sceneName, mode);
        }

        public static Scene LoadScene(string sceneName, LoadSceneParameters parameters)
        {
            return Load(sceneName, parameters.loadSceneMode);
        }

        /// <summary>
        /// Unity spreads an async load over later frames; here the scene is loaded, its events
        /// raised and the operation completed before it is returned.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneParameters parameters)
        {
            AsyncOperation operation = new AsyncOperation();
            Load(sceneName, parameters.loadSceneMode);
            operation.Complete();
            return operation;
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            SceneData data = scene.Data;
            if (data == null || go.transform.parent != null)
            {
                Debug.LogError("MoveGameObjectToScene needs a root GameObject and a valid scene.");
                return;
            }
            go.m_scene?.m_roots.Remove(go);
            go.m_scene = data;
            data.m_roots.Add(go);
        }

        /// <summary>Adds the scene; Single mode first unloads every other scene, destroying its objects.</summary>
        private static Scene Load(string sceneNameOrPath, LoadSceneMode mode)
        {
            bool isPath = sceneNameOrPath.Contains("/") || sceneNameOrPath.EndsWith(".unity");
            string name = isPath ? Path.GetFileNameWithoutExtension(sceneNameOrPath) : sceneNameOrPath;
            SceneData loaded = AddScene(name, isPath ? sceneNameOrPath : "");
            Scene scene = new Scene(loaded.m_handle);
            if (mode == LoadSceneMode.Single)
            {
                Scene previous = GetActiveScene();
                foreach (SceneData other in s_scenes.ToArray())
                {
                    if (other != loaded)
                    {
                        Unload(other);
                    }
                }
                s_active = loaded;
                activeSceneChanged?.Invoke(previous, scene);
            }
            sceneLoaded?.Invoke(scene, mode);
            return scene;
        }

        private static void Unload(SceneData data)
        {
            Scene scene = new Scene(data.m_handle);
            foreach (GameObject root in data.m_roots.ToArray())
            {
                Object.DestroyImmediate(root);
            }
            s_scenes.Remove(data);
            if (s_active == data)
            {
                s_active = null;
            }
            sceneUnloaded?.Invoke(scene);
        }
    }
}
