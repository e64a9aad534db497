/*
 * Tests scene object ids. Each SceneObjectIdentifier gets a unique id registered in
 * SceneObjectTable, a clone gets its own id, a saved id is kept, and a destroyed owner frees its
 * id. SceneObjectRuntimeIds rebuilds its lookup over loaded scenes, including inactive objects,
 * whenever a scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Rock.Tests
{
    public class SceneObjectTests
    {
        [Fact]
        public void EveryIdentifierGetsAUniqueIdAndACloneDoesNotShareIt()
        {
            Host.Reset();
            var a = new GameObject("a").AddComponent<SceneObjectIdentifier>();
            var b = new GameObject("b").AddComponent<SceneObjectIdentifier>();
            // The clone starts from a copy of a's serialized state, yet it ends with its own id.
            var clone = UnityEngine.Object.Instantiate(a);

            Assert.False(a.Id.IsZero);
            Assert.NotEqual(a.Id, b.Id);
            Assert.NotEqual(a.Id, clone.Id);
            Assert.Same(a, SceneObjectTable.DebugLookup.TryGetValue(a.Id, out var owner) ? owner : null);
        }

        [Fact]
        public void TableKeepsASavedIdTakesOverADeadOwnersIdAndUnregistersOnDestroy()
        {
            Host.Reset();
            var saved = GUID.Create();
            var go = new GameObject("loaded");
            // The GameObject stays inactive while m_id is set, because Unity holds back Awake and
            // OnEnable until it becomes active. The saved id is therefore in place when the
            // component registers.
            go.SetActive(false);
            var loaded = go.AddComponent<SceneObjectIdentifier>().Set("m_id", saved);
            go.SetActive(true);
            Assert.Equal(saved, loaded.Id);

            // After the reset the first holder of the saved id is gone. A new object carrying the
            // same id keeps it and becomes its owner in the table.
            Host.Reset();
            var next = new GameObject("next");
            next.SetActive(false);
            var taker = next.AddComponent<SceneObjectIdentifier>().Set("m_id", saved);
            next.SetActive(true);
            Assert.Equal(saved, taker.Id);
            Assert.Same(taker, SceneObjectTable.DebugLookup.TryGetValue(saved, out var owner) ? owner : null);

            // Destroying the object unregisters it and removes the id from the table.
            UnityEngine.Object.DestroyImmediate(next);
            Assert.True(taker.Id.IsZero);
            Assert.False(SceneObjectTable.DebugLookup.TryGetValue(saved, out _));
        }

        [Fact]
        public void RuntimeIdsAreLookedUpOverLoadedScenesAfterEachSceneLoad()
        {
            Host.Reset();
            // Runs the assembly's load hooks so SceneObjectRuntimeIds reacts to scene loads.
            Host.RunLoadHooks(typeof(SceneObjectRuntimeIds).Assembly);
            var active = new GameObject("active").AddComponent<SceneObjectIdentifier>();
            var hidden = new GameObject("hidden");
            var child = new GameObject("child");
            child.transform.SetParent(hidden.transform);
            var inactive = child.AddComponent<SceneObjectIdentifier>();
            // The child sits under a deactivated parent, and the lookup must still find it.
            hidden.SetActive(false);

            SceneManager.LoadScene("Other", LoadSceneMode.Additive);

            Assert.Same(active, SceneObjectRuntimeIds.Get(active.Id));
            Assert.Same(inactive, SceneObjectRuntimeIds.Get(inactive.Id));

            var id = active.Id;
            UnityEngine.Object.DestroyImmediate(active.gameObject);
            // A single-mode load replaces the scenes, so the destroyed object's id is no longer in
            // the lookup.
            SceneManager.LoadScene("Third", LoadSceneMode.Single);
            Assert.False(SceneObjectRuntimeIds.Lookup.TryGetValue(id, out _));
        }
    }
}
