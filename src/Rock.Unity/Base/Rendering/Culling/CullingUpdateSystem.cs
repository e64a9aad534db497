/*
 * Runs distance culling once per player-loop Update. It refreshes the observer positions,
 * schedules the dynamic and static storage work with those positions, waits for both, and then
 * applies their results on the main thread.
 */
using Unity.Jobs;
using UnityEngine;
using UnityEngine.LowLevel;
using UnityEngine.PlayerLoop;

namespace Rock.Unity.Culling
{
    public static class CullingUpdateSystem
    {
        public static bool DynamicCullingSync = true;
        public static bool StaticCullingSync = true;
        
        static CullingUpdateSystem()
        {
            // Hooks OnPlayerLoopUpdate into the Update phase with an ordering value of -1.
            PlayerLoopRegistry.Register<Update>(
                typeof(CullingUpdateSystem),
                OnPlayerLoopUpdate,
                -1);
        }
        
        /// <summary>
        /// An empty method whose attribute makes Unity call it at startup. Calling it touches the
        /// class, which runs the static constructor that registers the hook.
        /// </summary>
        [RuntimeInitializeOnLoadMethod]
        static void Init() {}

        static void OnPlayerLoopUpdate()
        {
            CullingObservers.UpdatePositions();

            JobHandle dynamicScheduled = CullingDynamicStorage.Schedule(CullingObservers.Positions, DynamicCullingSync);
            JobHandle staticScheduled = CullingStaticStorage.Schedule(CullingObservers.Positions, StaticCullingSync);
            
            // Both are scheduled before either is completed, so they can overlap. Results are
            // applied only after both have finished.
            dynamicScheduled.Complete();
            staticScheduled.Complete();
            
            CullingDynamicStorage.ApplyResults();
            CullingStaticStorage.ApplyResults();
        }
    }
}
