/*
 * Tests how the editor helpers behave at runtime: cached resource loading, logging with a
 * temporary stack-trace setting, the project path, undo-wrapped component and object operations,
 * scene loading with build-list checks, a progress bar state holder, editor stubs, and prefab
 * queries. The constructor resets the Host world, so registered resources, build scenes and
 * objects do not carry over between tests. Resources.Register and Host.SetBuildScenes are how a
 * test supplies the assets and build list the helpers read.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Rock.Tests
{
    public class EditorUtilsTests
    {
        public class Database : ScriptableObject
        {
            public int Inits;
        }

        public class Part : MonoBehaviour
        {
        }

        public class Cover : MonoBehaviour
        {
        }

        public EditorUtilsTests()
        {
            Host.Reset();
        }

        [Fact]
        public void GetSingletonResource_LoadsOnceAndInitializesOnce()
        {
            var db = ScriptableObject.CreateInstance<Database>();
            Resources.Register("Db/Main", db);
            Database cache = null;

            // The first call loads into cache and runs the init callback because the last argument
            // is true. The second call returns the cached object, so Inits stays 1.
            Assert.Same(db, EditorUtils.GetSingletonResource("Db/Main", ref cache, d => d.Inits++, true));
            Assert.Same(db, EditorUtils.GetSingletonResource("Db/Main", ref cache, d => d.Inits++, true));
            Assert.Equal(1, db.Inits);
        }

        [Fact]
        public void GetSingletonResource_NoInitWhenNotOnLoadAndThrowsWhenMissing()
        {
            var db = ScriptableObject.CreateInstance<Database>();
            Resources.Register("Db/Lazy", db);
            Database cache = null;
            // With false as the last argument, the object is loaded but the init callback does not
            // run.
            EditorUtils.GetSingletonResource("Db/Lazy", ref cache, d => d.Inits++, false);
            Assert.Equal(0, db.Inits);

            Database missing = null;
            // A path with no registered resource throws InvalidOperationException instead of
            // returning null.
            Assert.Throws<InvalidOperationException>(() => EditorUtils.GetSingletonResource("Db/None", ref missing, null, true));
        }

        [Fact]
        public void Log_WritesAndRestoresTheStackTraceType()
        {
            // Setting Full first lets the test check that Log restores it after logging with None.
            Application.SetStackTraceLogType(LogType.Log, StackTraceLogType.Full);
            var output = new StringWriter();
            var previous = Console.Out;
            // Console output is captured so the message can be checked. The previous writer is
            // restored in finally.
            Console.SetOut(output);
            try
            {
                EditorUtils.Log("baked", null, StackTraceLogType.None);
            }
            finally
            {
                Console.SetOut(previous);
            }
            Assert.Contains("baked", output.ToString());
            Assert.Equal(StackTraceLogType.Full, Application.GetStackTraceLogType(LogType.Log));
        }

        [Fact]
        public void ProjectPath_IsDataPathWithoutAssets()
        {
            var folder = Path.Combine(Path.GetTempPath(), "EditorUtilsProject");
            // ProjectPath is expected to be the folder's full path with backslashes turned into
            // forward slashes and a trailing slash.
            Host.Reset(folder);
            Assert.Equal(Path.GetFullPath(folder).Replace('\\', '/') + "/", EditorUtils.ProjectPath);
        }

        [Fact]
        public void UndoWrappersAndInstantiate_ChangeTheWorld()
        {
            var go = new GameObject("go");
            // Both the generic and the Type overloads add the component and return it.
            var part = EditorUtils.RecordUndoAddComponent<Part>(go);
            Assert.Same(part, go.GetComponent<Part>());
            Assert.Same(go, EditorUtils.RecordUndoAddComponent(go, typeof(Cover)).gameObject);

            var parent = new GameObject("parent").transform;
            Assert.Same(parent, EditorUtils.Instantiate(go, parent).transform.parent);
            Assert.Equal(new Vector3(1, 2, 3), EditorUtils.Instantiate(go, new Vector3(1, 2, 3), Quaternion.identity, null).transform.position);
            // Instantiating a component copies its whole GameObject, so the Cover added earlier
            // comes along.
            Assert.NotNull(EditorUtils.Instantiate(part).GetComponent<Cover>());

            // After the destroy, the part compares equal to null through Unity's overloaded
            // equality, and the GameObject no longer has it.
            EditorUtils.RecordUndoDestroy(part);
            Assert.True(part == null);
            Assert.Null(go.GetComponent<Part>());
        }

        [Fact]
        public void LoadScene_AndBuildSettingsSceneMeansListed()
        {
            // Scenes are registered by path but looked up by name.
            Host.SetBuildScenes("Assets/Scenes/Menu.unity", "Assets/Scenes/Level.unity");
            Assert.True(EditorUtils.IsBuildSettingsScene("Level"));

            var level = EditorUtils.LoadScene("Level", new LoadSceneParameters(LoadSceneMode.Additive));
            Assert.Equal("Level", level.name);
            Assert.True(EditorUtils.IsBuildSettingsScene("Level"));

            // The async load reports isDone at once here. Loading Menu in Single mode does not
            // change the answer for Level, because the check concerns the build list.
            Assert.True(EditorUtils.LoadSceneAtPathAsync("Assets/Scenes/Menu.unity", new LoadSceneParameters(LoadSceneMode.Single)).isDone);
            Assert.True(EditorUtils.IsBuildSettingsScene("Menu"));
            Assert.True(EditorUtils.IsBuildSettingsScene("Level"));

            // A scene outside the build list still loads as a valid scene, but it is not a
            // build-settings scene.
            Assert.True(EditorUtils.LoadSceneAtPath("Assets/Sandbox.unity", new LoadSceneParameters(LoadSceneMode.Additive)).IsValid());
            Assert.False(EditorUtils.IsBuildSettingsScene("Sandbox"));
        }

        [Fact]
        public void ProgressBar_KeepsTheLatestState()
        {
            // The two-argument Update replaces the info and progress but keeps the title.
            var progress = EditorUtils.ProgressBar("Calculating...", "Preparing", true, 0.1f);
            progress.Update("Voxels", 0.5f);
            Assert.Equal(("Calculating...", "Voxels", 0.5f, true), (progress.Title, progress.Info, progress.Progress, progress.IsCancelable));

            // The three-argument Update also replaces the title, and SetProgress changes only the
            // progress.
            progress.Update("Done", "Finishing", 0.9f);
            progress.SetProgress(1f);
            Assert.Equal(("Done", "Finishing", 1f), (progress.Title, progress.Info, progress.Progress));
            progress.Dispose();
        }

        [Fact]
        public void EditorStubs_AreInertAtRuntime()
        {
            // The frame counter does not move here, so HasChanged stays false.
            int frame = EditorFrameCounter.FrameIndex;
            Assert.False(EditorFrameCounter.HasChanged(ref frame));
            Assert.Null(EditorPreviewHelper.ShowPreview(new GameObject("preview"), null));
            Assert.Equal("Assets", EditorResources.ContentRoot);
            // The subscribed action throws, so the test would fail if adding it to Update or
            // Delayed ran it.
            Action update = () => throw new InvalidOperationException();
            EditorUtils.Update += update;
            EditorUtils.Delayed += update;
            Assert.False(EditorUtils.TryGetGUID(new GameObject("asset"), out _));
        }

        [Fact]
        public void PrefabQueries_SceneObjectsAreNotPrefabsAssetsAre()
        {
            var sceneObject = new GameObject("instance");
            var prefab = new GameObject("prefab");
            // An object registered as a resource counts as a prefab. It is still not persistent
            // and has an empty asset path.
            Resources.Register("Prefabs/Crate", prefab);

            Assert.False(sceneObject.IsPrefab());
            Assert.False(sceneObject.IsPrefabOrPreviewScene());
            Assert.True(prefab.IsPrefab());
            Assert.True(prefab.IsPrefabOrPreviewScene());
            Assert.False(prefab.IsPersistent());
            Assert.Equal("", prefab.GetAssetPath());
            // A plain scene object has no prefab parent.
            Assert.Null(sceneObject.GetPrefabParent());
        }
    }
}
