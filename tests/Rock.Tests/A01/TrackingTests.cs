/*
 * Tests the tracking registries. A component base registers instances while they are enabled. A
 * generic static handler keeps an ordered set of instances and notifies subscribers. A store holds
 * one config per type. Tracking state is reached through static members of TrackingHandler<T>, so
 * each test uses its own nested element type to keep its instances apart. ToList drains an
 * OrderedHashSet reader, so assertions can check order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class TrackingTests
    {
        /// <summary>
        /// Passing itself as the type argument gives Tracked its own registry, reached through
        /// Tracked.Instance and Tracked.Instances.
        /// </summary>
        class Tracked : TrackingBehaviour<Tracked> {}

        class Item
        {
            public string Name;
        }

        class Recorder : ITrackingHandlerCallback<Item>
        {
            public readonly List<string> Log = new List<string>();

            public void OnAdded(Item instance)
            {
                Log.Add("+" + instance.Name);
            }

            public void OnRemoved(Item instance)
            {
                Log.Add("-" + instance.Name);
            }
        }

        /// <summary>
        /// Distinct config types let each test store under its own key. UnsetConfig is never
        /// stored.
        /// </summary>
        class AudioConfig : ScriptableObject {}

        class VideoConfig : ScriptableObject {}

        class UnsetConfig : ScriptableObject {}

        static List<T> ToList<T>(OrderedHashSet<T>.Reader reader)
        {
            var list = new List<T>();
            foreach (T item in reader)
            {
                list.Add(item);
            }
            return list;
        }

        [Fact]
        public void TrackingBehaviourRegistersWhileEnabled()
        {
            Host.Reset();
            var a = new GameObject("a").AddComponent<Tracked>();
            var b = new GameObject("b").AddComponent<Tracked>();
            // Instance is the most recently enabled object. Disabling b removes it from the
            // registry, so Instance falls back to a.
            Assert.Same(b, Tracked.Instance);

            b.gameObject.SetActive(false);
            Assert.Same(a, Tracked.Instance);

            Object.Destroy(a.gameObject);
            // Destroy only takes effect after a frame. Only after that is the registry empty.
            Host.Frame();
            Assert.Null(Tracked.Instance);
            Assert.Empty(ToList(Tracked.Instances));
        }

        [Fact]
        public void TrackingHandlerKeepsOrderAndCallsBack()
        {
            Item x = new Item { Name = "x" }, y = new Item { Name = "y" }, z = new Item { Name = "z" };
            var recorder = new Recorder();
            TrackingHandler<Item>.AddInstance(x);
            // Subscribing with true replays the existing instance, which is why the log starts
            // with +x.
            TrackingHandler<Item>.Subscribe(recorder, true);

            TrackingHandler<Item>.AddInstance(y);
            TrackingHandler<Item>.InsertInstance(z, x);
            // A duplicate add returns false and raises no callback. Moves raise none either, so
            // the log holds only the three adds and the one removal.
            Assert.False(TrackingHandler<Item>.AddInstance(y));
            TrackingHandler<Item>.MoveInstanceLast(x);
            TrackingHandler<Item>.MoveInstanceAfter(z, y);
            TrackingHandler<Item>.RemoveInstance(y);

            Assert.Equal(new[] { "z", "x" }, ToList(TrackingHandler<Item>.Instances).Select(i => i.Name));
            // x ends up last in the order after the moves, and it is what Instance returns.
            Assert.Same(x, TrackingHandler<Item>.Instance);
            Assert.Equal(new[] { "+x", "+y", "+z", "-y" }, recorder.Log);
        }

        class Entry {}

        class SelfRemover : ITrackingHandlerCallback<Entry>
        {
            public int Added;

            public void OnAdded(Entry instance)
            {
                Added++;
                // Unsubscribing from inside OnAdded changes the subscriber list during dispatch.
                // The test expects both subscribers to still be called exactly once.
                TrackingHandler<Entry>.Unsubscribe(this, false);
            }

            public void OnRemoved(Entry instance) {}
        }

        [Fact]
        public void InsertInstanceLetsACallbackUnsubscribeItself()
        {
            Entry first = new Entry();
            var a = new SelfRemover();
            var b = new SelfRemover();
            TrackingHandler<Entry>.AddInstance(first);
            // Subscribing with false skips the replay, so the existing entry is not counted in
            // Added.
            TrackingHandler<Entry>.Subscribe(a, false);
            TrackingHandler<Entry>.Subscribe(b, false);

            Assert.True(TrackingHandler<Entry>.InsertInstance(new Entry(), first));

            Assert.Equal(1, a.Added);
            Assert.Equal(1, b.Added);
        }

        [Fact]
        public void GlobalConfigKeepsOneConfigPerRuntimeType()
        {
            Host.Reset();
            var audio = ScriptableObject.CreateInstance<AudioConfig>();
            var video = ScriptableObject.CreateInstance<VideoConfig>();

            // SetConfig stores by the runtime type, and GlobalConfig<T>.Value writes the same
            // store. Every lookup below therefore sees both configs.
            GlobalConfig.SetConfig(audio);
            GlobalConfig<VideoConfig>.Value = video;

            Assert.Same(audio, GlobalConfig<AudioConfig>.Value);
            Assert.Same(video, GlobalConfig.GetConfig(typeof(VideoConfig)));
            Assert.True(GlobalConfig.TryGetConfig(typeof(AudioConfig), out UnityEngine.Object found));
            Assert.Same(audio, found);
            Assert.Same(video, GlobalConfig.GetStore<VideoConfig>().Value);
        }

        [Fact]
        public void GlobalConfigReportsAMissingConfig()
        {
            // A type that was never stored gives null from GetConfig and false from both
            // TryGetConfig forms.
            Assert.Null(GlobalConfig.GetConfig(typeof(UnsetConfig)));
            Assert.False(GlobalConfig.TryGetConfig(typeof(UnsetConfig), out _));
            Assert.False(GlobalConfig.TryGetConfig(out UnsetConfig _));
        }
    }
}
