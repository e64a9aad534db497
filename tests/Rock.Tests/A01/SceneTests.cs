/*
 * Exercises scene enumeration, scene lookup extensions, a counter that moves on scene events and a
 * one-shot load callback in the Host test world. Each test starts from Host.Reset, so the scene
 * list and the counter begin fresh. TwoScenes builds the two-scene fixture that the iterator and
 * extension tests share. Names flattens an object sequence into its names, so the assertions check
 * order as well as content.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Rock.Tests
{
    public class SceneTests
    {
        /// <summary>A fresh world with "first" in SampleScene (active) and "second" (holding a Collider child) in the additive scene "Extra".</summary>
        static Scene TwoScenes(out Collider collider)
        {
            Host.Reset();
            new GameObject("first");
            // Extra is loaded additively, so SampleScene stays the active scene. Objects created
            // after this line still land in SampleScene, which is why second has to be moved
            // explicitly.
            SceneManager.LoadScene("Extra", LoadSceneMode.Additive);
            Scene extra = SceneManager.GetSceneByName("Extra");
            var second = new GameObject("second");
            SceneManager.MoveGameObjectToScene(second, extra);
            var child = new GameObject("child");
            child.transform.SetParent(second.transform);
            // The collider sits on a child rather than on a root, so Find and FindAll must search
            // below the roots to reach it.
            collider = child.AddComponent<Collider>();
            return extra;
        }

        /// <summary>
        /// Names are collected in enumeration order, so comparing against an array also checks the
        /// order the iterators yield.
        /// </summary>
        static List<string> Names(IEnumerable<GameObject> objects)
        {
            var names = new List<string>();
            foreach (GameObject go in objects)
            {
                names.Add(go.name);
            }
            return names;
        }

        [Fact]
        public void IteratorsEnumerateLoadedScenesAndTheirRoots()
        {
            Scene extra = TwoScenes(out _);

            // Scenes come in load order. Roots are listed scene by scene, so first precedes
            // second.
            Assert.Equal(new[] { "SampleScene", "Extra" }, SceneIterator.Scenes.Select(s => s.name));
            Assert.Equal(new[] { "first", "second" }, Names(RootIterator.Roots));
            Assert.Equal(new[] { "first", "second" }, Names(SceneRootIterator.LoadedScenes));
            // Only SampleScene's root is seen here, because Extra was loaded additively and never
            // made active.
            Assert.Equal(new[] { "first" }, Names(SceneRootIterator.ActiveScene));
            Assert.Equal(new[] { "second" }, Names(new SceneRootIterator(extra)));
        }

        [Fact]
        public void SceneExtensionsFindRootsAndComponents()
        {
            Scene extra = TwoScenes(out Collider collider);

            Assert.Equal("second", extra.GetRoot(0).name);
            // Extra has a single root, and an index past it yields null rather than throwing.
            Assert.Null(extra.GetRoot(1));
            Assert.Equal(new[] { "second" }, Names(extra.GetRoots()));
            Assert.Same(collider, extra.Find<Collider>());
            Assert.Equal(new[] { collider }, extra.FindAll<Collider>());
            // The only collider lives in Extra, so searching the active scene finds nothing.
            Assert.Null(SceneManager.GetActiveScene().Find<Collider>());
        }

        [Fact]
        public void SceneCounterChangesOnceAfterEachSceneEvent()
        {
            Host.Reset();
            // HasChanged compares the caller's copy with the current index and refreshes it
            // through ref. Each scene event therefore reports true once per copy, and nothing has
            // happened yet.
            int seen = SceneCounter.SceneIndex;
            Assert.False(SceneCounter.HasChanged(ref seen));

            SceneManager.LoadScene("Other", LoadSceneMode.Additive);
            Assert.True(SceneCounter.HasChanged(ref seen));
            // The previous call already updated seen, so the same load is not reported twice.
            Assert.False(SceneCounter.HasChanged(ref seen));

            // Switching the active scene counts as a scene event of its own.
            SceneManager.SetActiveScene(SceneManager.GetSceneByName("Other"));
            Assert.True(SceneCounter.HasChanged(ref seen));
        }

        [Fact]
        public void NextSceneLoadedRunsOnTheNextLoadOnly()
        {
            Host.Reset();
            var loaded = new List<string>();
            // The handler goes through NextSceneLoaded, not sceneLoaded. It should fire for One
            // and not again for Two.
            SceneHelper.NextSceneLoaded += (scene, mode) => loaded.Add(scene.name);

            SceneManager.LoadScene("One", LoadSceneMode.Additive);
            SceneManager.LoadScene("Two", LoadSceneMode.Additive);

            Assert.Equal(new[] { "One" }, loaded);
        }

        [Fact]
        public void NextSceneLoadedLeavesNoHandlerBehind()
        {
            Host.Reset();
            // Reads the non-public static delegate behind sceneLoaded by reflection to count its
            // subscribers. A null delegate means none, hence the ?? 0.
            var field = typeof(SceneManager).GetField("sceneLoaded", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            int before = ((System.Delegate)field.GetValue(null))?.GetInvocationList().Length ?? 0;

            SceneHelper.NextSceneLoaded += (scene, mode) => {};
            SceneManager.LoadScene("One", LoadSceneMode.Additive);

            // Once the load has fired, the subscriber count is back to its starting value, so the
            // one-shot subscription left nothing registered.
            Assert.Equal(before, ((System.Delegate)field.GetValue(null))?.GetInvocationList().Length ?? 0);
        }
    }
}
