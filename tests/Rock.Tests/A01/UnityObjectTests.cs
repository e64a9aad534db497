/*
 * Tests Unity object helpers. A SetActive/GetActive pair switches GameObjects, behaviours,
 * renderers, colliders and particle emission, each through its own flag. Other tests cover
 * internal component searches up and down the hierarchy, name ordering, layer mask queries, the
 * RequireComponent cache, and reading instance ids from LazyLoadReference. Every test resets the
 * Host world first except the layer mask test, which creates no objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class UnityObjectTests
    {
        /// <summary>
        /// Counts OnDisable calls, so the test can tell that the behaviour itself was disabled.
        /// </summary>
        class Probe : MonoBehaviour
        {
            public int Disabled;

            void OnDisable()
            {
                Disabled++;
            }
        }

        [RequireComponent(typeof(Collider))]
        class NeedsCollider : MonoBehaviour {}

        /// <summary>
        /// Adds two requirements on top of the Collider requirement inherited from NeedsCollider.
        /// </summary>
        [RequireComponent(typeof(Renderer), typeof(ParticleSystem))]
        class NeedsMore : NeedsCollider {}

        [Fact]
        public void SetActiveSwitchesEachSupportedKindThroughItsOwnState()
        {
            Host.Reset();
            var go = new GameObject("host");
            var child = new GameObject("child");
            var probe = go.AddComponent<Probe>();
            var particles = go.AddComponent<ParticleSystem>();
            // The trailing null is passed along to show the span overload tolerates it. Only the
            // first five entries are checked for state.
            UnityEngine.Object[] objects = { child, probe, go.AddComponent<Renderer>(), go.AddComponent<Collider>(), particles, null };
            Assert.All(objects.Take(5), o => Assert.True(o.GetActive()));

            ((ReadOnlySpan<UnityEngine.Object>)objects).SetActive(false);

            Assert.All(objects.Take(5), o => Assert.False(o.GetActive()));
            // Each kind was switched through its own state. The child GameObject through
            // activeSelf, the probe through its enabled flag (its OnDisable ran once), and the
            // particle system through its emission module.
            Assert.False(child.activeSelf);
            Assert.Equal(1, probe.Disabled);
            Assert.False(particles.emission.enabled);
        }

        [Fact]
        public void SetActiveOnAnUnsupportedObjectLogsAnErrorAndNullIsIgnored()
        {
            Host.Reset();
            var go = new GameObject("host");

            // A Transform has no active state of its own, so the call logs exactly one error
            // naming the object. The null entry adds no line.
            string errors = ConsoleCapture.Errors(() =>
            {
                go.transform.SetActive(false);
                ((UnityEngine.Object)null).SetActive(false);
            });

            Assert.Single(errors.Split('\n', StringSplitOptions.RemoveEmptyEntries));
            Assert.Contains("SetActive failed on host", errors);
            // The failed call leaves the owning GameObject active.
            Assert.False(go.transform.GetActive());
            Assert.True(go.activeSelf);
        }

        [Fact]
        public void InternalComponentSearchWalksChildrenOrParents()
        {
            Host.Reset();
            var root = new GameObject("root");
            root.AddComponent<Collider>();
            var child = new GameObject("child");
            child.transform.SetParent(root.transform);
            child.AddComponent<Collider>();
            var hidden = new GameObject("hidden");
            hidden.transform.SetParent(child.transform);
            hidden.AddComponent<Collider>();
            hidden.SetActive(false);
            var results = new List<Component>();

            // Without includeInactive, the collider on the inactive hidden object is skipped. The
            // same results list is reused, and each call replaces its contents.
            root.GetComponentsInChildren(typeof(Collider), false, results);
            Assert.Equal(new[] { "root", "child" }, results.Select(c => c.gameObject.name));
            root.GetComponentsInChildren(typeof(Collider), true, results);
            Assert.Equal(3, results.Count);
            // The parent search starts at the object itself and walks upward, so the order runs
            // from hidden to root.
            hidden.GetComponentsInParents(typeof(Collider), true, results);
            Assert.Equal(new[] { "hidden", "child", "root" }, results.Select(c => c.gameObject.name));
            // The result is an array typed by the requested component type, not a plain Component
            // array.
            Assert.IsType<Collider[]>(child.GetComponentsInternal(typeof(Collider), true, false, false, false, null));
        }

        [Fact]
        public void ObjectNameComparerOrdersByName()
        {
            Host.Reset();
            var objects = new List<GameObject> { new GameObject("c"), new GameObject("a"), new GameObject("b") };

            objects.Sort(ObjectNameComparer.Instance);

            Assert.Equal(new[] { "a", "b", "c" }, objects.Select(o => o.name));
        }

        [Fact]
        public void LayerMaskContainsItsLayersAndNamesThem()
        {
            // Bits 0 and 4 are set, so layer 4 is contained and layer 1 is not. GetNames joins the
            // layer names with a comma and space.
            LayerMask mask = (1 << 0) | (1 << 4);

            Assert.True(mask.Contains(4));
            Assert.False(mask.Contains(1));
            Assert.Equal("Default, Water", mask.GetNames());
        }

        [Fact]
        public void RequireComponentCacheCollectsInheritedRequirements()
        {
            Host.Reset();
            var component = new GameObject().AddComponent<NeedsMore>();

            // Get walks base classes as well. It collects Collider from NeedsCollider plus
            // Renderer and ParticleSystem, giving 3 distinct types.
            var required = RequireComponentCache.Get(component);

            Assert.Equal(3, required.Count);
            Assert.Equal(new HashSet<Type> { typeof(Collider), typeof(Renderer), typeof(ParticleSystem) }, required.ToHashSet());
            // A type with no RequireComponent attribute yields an empty collection, not null.
            Assert.Equal(0, RequireComponentCache.Get(typeof(Probe)).Count);
        }

        [Fact]
        public void LazyLoadReferenceHelperReadsTheBoxedInstanceId()
        {
            Host.Reset();
            var first = new GameObject("first");
            var second = new GameObject("second");

            // TryGetInstanceId reads the instance id from a boxed reference. For any other object
            // it returns false and sets the id to 0.
            Assert.True(LazyLoadReferenceHelper.TryGetInstanceId(new LazyLoadReference<GameObject>(first), out int firstId));
            Assert.True(LazyLoadReferenceHelper.TryGetInstanceId(new LazyLoadReference<GameObject>(second), out int secondId));
            Assert.False(LazyLoadReferenceHelper.TryGetInstanceId("not a reference", out int none));

            Assert.Equal(first.GetInstanceID(), firstId);
            Assert.Equal(second.GetInstanceID(), secondId);
            Assert.Equal(0, none);
        }
    }
}
