// Stand-in for the Unity engine's player host: the frame runner that the example program and the tests drive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.LowLevel;
using PlayerLoopApi = UnityEngine.LowLevel.PlayerLoop;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Runs load hooks and frames of the current player loop; Reset gives a fresh world.</summary>
    public static class Host
    {
        private static readonly RuntimeInitializeLoadType[] s_loadOrder =
        {
            RuntimeInitializeLoadType.SubsystemRegistration,
            RuntimeInitializeLoadType.AfterAssembliesLoaded,
            RuntimeInitializeLoadType.BeforeSplashScreen,
            RuntimeInitializeLoadType.BeforeSceneLoad,
            RuntimeInitializeLoadType.AfterSceneLoad,
        };

        /// <summary>Calls every static [RuntimeInitializeOnLoadMethod] method of the assemblies, stage by stage.</summary>
        public static void RunLoadHooks(params Assembly[] assemblies)
        {
            List<(RuntimeInitializeLoadType, MethodInfo)> hooks = new List<(RuntimeInitializeLoadType, MethodInfo)>();
            foreach (Assembly assembly in assemblies)
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type type in types)
                {
                    if (type.ContainsGenericParameters)
                    {
                        continue;
                    }
                    foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        RuntimeInitializeOnLoadMethodAttribute attribute = method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (attribute != null)
                        {
                            hooks.Add((attribute.loadType, method));
                        }
                    }
                }
            }
            foreach (RuntimeInitializeLoadType stage in s_loadOrder)
            {
                foreach ((RuntimeInitializeLoadType loadType, MethodInfo method) in hooks)
                {
                    if (loadType == stage)
                    {
                        try
                        {
                            method.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null);
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }
                }
            }
        }

        /// <summary>One frame: the clock advances, then every update delegate of the loop set last runs in order.</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.BeginFrame(deltaTime);
            PlayerLoopSystem loop = PlayerLoopApi.Current;
            if (loop.subSystemList == null)
            {
                Run(loop);
                return;
            }
            loop.updateDelegate?.Invoke();
            foreach (PlayerLoopSystem root in loop.subSystemList)
            {
                if (root.type == typeof(UnityEngine.PlayerLoop.FixedUpdate))
                {
                    while (Time.BeginFixedStep())
                    {
                        try
                        {
                            Run(root);
                        }
                        finally
                        {
                            Time.EndFixedStep();
                        }
                    }
                }
                else
                {
                    Run(root);
                }
            }
        }

        public static void Frames(int count, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < count; i++)
            {
                Frame(deltaTime);
            }
        }

        private static void Run(PlayerLoopSystem system)
        {
            try
            {
                system.updateDelegate?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            if (system.subSystemList != null)
            {
                foreach (PlayerLoopSystem subSystem in system.subSystemList)
                {
                    Run(subSystem);
                }
            }
        }

        /// <summary>
        /// A fresh world: every object dropped without callbacks, one empty active scene, the clock at 0, no input devices,
        /// Application.isPlaying true, networking stopped and the data folders under dataFolder (a temp folder when null). The player loop,
        /// like the static state of the code, is kept.
        /// </summary>
        public static void Reset(string dataFolder = null)
        {
            ScriptRunner.ResetWorld();
            Drawn.Clear();
            Playables.PlayableGraphData.ResetAll();
            SceneManager.ResetScenes();
            Time.Reset();
            Cursor.Reset();
            InputSystem.InputSystem.Reset();
            Networking.ClientScene.Disconnect();
            Networking.NetworkServer.Shutdown();
            Application.isPlaying = true;
            Application.isEditor = false;
            Application.ResetStackTraceLogTypes();

            dataFolder = Path.GetFullPath(dataFolder ?? Path.Combine(Path.GetTempPath(), "UnityHost")).Replace('\\', '/');
            Application.dataPath = dataFolder + "/Assets";
            Application.persistentDataPath = dataFolder + "/persistent";
            Application.streamingAssetsPath = dataFolder + "/StreamingAssets";
            Directory.CreateDirectory(Application.persistentDataPath);
            Directory.CreateDirectory(Application.streamingAssetsPath);
        }

        /// <summary>The scenes of the build settings (paths or names), in build index order.</summary>
        public static void SetBuildScenes(params string[] scenePaths)
        {
            SceneManager.SetBuildScenes(scenePaths);
        }
    }
}
