/*
 * Tests distance culling. Lamp behaviours register through a CullingHandle against the Eye
 * observer, whose position comes from the static s_eye transform. After each frame they are told
 * through OnVisibilityChanged when they enter or leave its range. Dynamic entries follow their
 * transform, while static entries keep the position they were given, and one handle can move
 * between the dynamic and static storages. Start resets the host and runs the culling assembly's
 * load hooks before creating the eye, and the static fields are shared by all tests.
 */
using Rock.Unity.Culling;
using Unity.Mathematics;
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class CullingTests
    {
        /// <summary>
        /// Eye reads its position from this transform, and while it is null the observer reports no
        /// position.
        /// </summary>
        static Transform s_eye;
        /// <summary>
        /// Counts how often the Eye observer's Initialize runs.
        /// </summary>
        static int s_initialized;

        struct Eye : ICullingObserver
        {
            public void Initialize() => s_initialized++;

            public bool TryGetPosition(out float3 observer)
            {
                observer = s_eye != null ? s_eye.position : default;
                return s_eye != null;
            }
        }

        /// <summary>
        /// Each closed generic type is a separate observer type, letting the last test create nine
        /// of them, all placed at x = 7.
        /// </summary>
        struct Far<T> : ICullingObserver
        {
            public void Initialize() {}

            public bool TryGetPosition(out float3 observer)
            {
                observer = new float3(7, 0, 0);
                return true;
            }
        }

        class Lamp : CulledBehaviour
        {
            public static bool Dynamic;
            public bool Visible;
            public int Calls;
            CullingHandle m_handle;

            /// <summary>
            /// OnEnable reads the static Dynamic flag, so it must be set before the component is
            /// added, and it receives the starting visibility directly. The trace below shows 10
            /// and 12 acting as enter and leave distances.
            /// </summary>
            void OnEnable() => m_handle.Update<Eye>(this, transform, Dynamic, 10, 12, out Visible);
            void OnDisable() => m_handle.Remove();

            public override void OnVisibilityChanged(bool isVisible)
            {
                Visible = isVisible;
                Calls++;
            }
        }

        static Lamp Spawn(bool dynamic, Vector3 position)
        {
            var go = new GameObject("Lamp");
            go.transform.position = position;
            Lamp.Dynamic = dynamic;
            return go.AddComponent<Lamp>();
        }

        static void Start()
        {
            Host.Reset();
            Host.RunLoadHooks(typeof(CullingUpdateSystem).Assembly);
            s_eye = new GameObject("Eye").transform;
        }

        [Fact]
        public void BehavioursAreToldWhenTheyEnterAndLeaveTheObserversRange()
        {
            Start();
            // The eye starts at the origin, so the mover at 5 is visible and the still lamp at 30
            // is not.
            var mover = Spawn(true, new Vector3(5, 0, 0));
            var still = Spawn(false, new Vector3(30, 0, 0));
            Assert.True(mover.Visible);
            Assert.False(still.Visible);
            try
            {
                foreach (bool sync in new[] { true, false })
                {
                    // Both sync settings are run, and each pass flips the mover twice, so 2 × 2
                    // gives it 4 calls.
                    CullingUpdateSystem.DynamicCullingSync = CullingUpdateSystem.StaticCullingSync = sync;
                    s_eye.position = new Vector3(30, 0, 0);
                    Host.Frame();
                    Assert.False(mover.Visible);
                    Assert.True(still.Visible);

                    s_eye.position = Vector3.zero;
                    Host.Frame();
                    Assert.True(mover.Visible);
                    Assert.False(still.Visible);
                }
            }
            finally
            {
                // The flags are static, so they are restored even if an assertion fails.
                CullingUpdateSystem.DynamicCullingSync = CullingUpdateSystem.StaticCullingSync = true;
            }
            Assert.Equal(4, mover.Calls);

            // dynamic entries follow their transform, static ones keep the position they were given
            still.transform.position = Vector3.zero;
            mover.transform.position = new Vector3(11, 0, 0);
            Host.Frame();
            Assert.True(mover.Visible);
            Assert.False(still.Visible);
            mover.transform.position = new Vector3(13, 0, 0);
            Host.Frame();
            Assert.False(mover.Visible);
            mover.transform.position = new Vector3(11, 0, 0);
            Host.Frame();
            Assert.False(mover.Visible);
            Assert.Equal(5, mover.Calls);
        }

        [Fact]
        public void HandleMovesBetweenStoragesAndRemoveInvalidatesIt()
        {
            Start();
            s_eye.position = new Vector3(0, 0, 50);
            Lamp.Dynamic = true;
            // The eye at z 50 is outside range when this lamp's own handle registers in OnEnable.
            var lamp = new GameObject("Lamp").AddComponent<Lamp>();
            Host.Frame();
            // Baseline counts, since other entries already sit in both storages.
            int dynamicCount = CullingDynamicStorage.DataCount, staticCount = CullingStaticStorage.DataCount;
            var handle = new CullingHandle();

            // This second handle for the same lamp gets visible = false because the eye is 50
            // away.
            handle.Update<Eye>(lamp, lamp.transform, true, 10, 12, out bool visible);
            Host.Frame();
            Assert.False(visible);
            Assert.True(handle.IsValid && handle.IsDynamic);
            Assert.Equal(dynamicCount + 1, CullingDynamicStorage.DataCount);

            // Switching to static with range 60 moves the entry to the static storage, and since
            // 50 is within 60 the callback marks the lamp visible.
            handle.Update<Eye>(lamp, lamp.transform, false, 60, 60, false);
            Host.Frame();
            Assert.False(handle.IsDynamic);
            Assert.Equal(dynamicCount, CullingDynamicStorage.DataCount);
            Assert.Equal(staticCount + 1, CullingStaticStorage.DataCount);
            Assert.True(lamp.Visible);

            handle.Remove();
            Host.Frame();
            Assert.False(handle.IsValid);
            Assert.Equal(staticCount, CullingStaticStorage.DataCount);

            // The observer index resolves back to the Eye type's name and its current position.
            int index = CullingObservers.Store<Eye>.Index;
            Assert.Equal("Eye", CullingObservers.GetDebugName(index));
            Assert.True(CullingObservers.TryGetPosition(index, out var position));
            Assert.Equal(50, position.z);
            Assert.Equal(1, s_initialized);
        }

        [Fact]
        public void StoragesGrowPastTheirCapacityWithoutStrayResults()
        {
            Start();
            s_eye.position = new Vector3(0, 0, 50);
            var lamps = new System.Collections.Generic.List<Lamp>();
            // Both storages are filled with 1,300 lamps each while the eye is far away, and no
            // results exist before the first frame.
            for (int i = 0; i < 1300; i++)
            {
                lamps.Add(Spawn(true, Vector3.zero));
                lamps.Add(Spawn(false, Vector3.zero));
            }
            Assert.Equal(0, CullingDynamicStorage.Data.Results.Length);
            Assert.Equal(0, CullingStaticStorage.Data.Results.Length);

            s_eye.position = Vector3.zero;
            Host.Frame();
            Assert.All(lamps, lamp => Assert.True(lamp.Visible));
        }

        [Fact]
        public void DestroyedBehaviourIsSkippedWhenItsEntryFlips()
        {
            Start();
            s_eye.position = Vector3.zero;
            var lamp = Spawn(false, new Vector3(30, 0, 0));
            var handle = new CullingHandle();
            // A separate static entry is registered at 30 before the lamp is destroyed. When the
            // eye moves onto it, the flip must not reach the destroyed behaviour.
            handle.Update<Eye>(lamp, lamp.transform, false, 10, 12, false);
            Object.DestroyImmediate(lamp.gameObject);

            s_eye.position = new Vector3(30, 0, 0);
            Host.Frame();

            Assert.Equal(0, lamp.Calls);
            handle.Remove();
        }

        [Fact]
        public void NinthObserverTypeGetsAPositionSlot()
        {
            // Nine observer types, and each index must have a position slot holding Far's x = 7.
            int[] indices =
            {
                CullingObservers.Store<Far<byte>>.Index, CullingObservers.Store<Far<sbyte>>.Index,
                CullingObservers.Store<Far<short>>.Index, CullingObservers.Store<Far<ushort>>.Index,
                CullingObservers.Store<Far<int>>.Index, CullingObservers.Store<Far<uint>>.Index,
                CullingObservers.Store<Far<long>>.Index, CullingObservers.Store<Far<ulong>>.Index,
                CullingObservers.Store<Far<char>>.Index,
            };

            Assert.All(indices, i => Assert.Equal(7, CullingObservers.Positions[i].x));
        }
    }
}
