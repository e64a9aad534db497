/*
 * Keeps culling entries with fixed positions in parallel managed and native arrays and runs
 * visibility over them. Add, Remove and Update go to a DeferredStorage that queues changes and
 * writes them into CullingStaticStorageData through its IStorage members on Apply. Apply happens
 * only while no culling job is in flight, either when the queue reaches QueueThreshold or at the
 * start of Schedule. Schedule either runs the Burst function pointer on the calling thread or
 * schedules a parallel job over the first Count entries; ApplyResults then forwards visibility
 * changes to the behaviours before the next Schedule clears them.
 */
using System;
using Unity.Burst;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Jobs;
using Unity.Mathematics;

namespace Rock.Unity.Culling
{
    /// <summary>
    /// Slot i of Behaviours, Positions and Runtimes is one entry, so every change must write all
    /// three at the same index.
    /// </summary>
    public struct CullingStaticStorageData : IStorage<CullingData>
    {
        public CulledBehaviour[]             Behaviours;
        public NativeArray<float3>   Positions;
        public NativeArray<CullingRuntime>   Runtimes;
        
        /// <summary>
        /// Filled only with entries whose visibility changed; kept at the storage capacity since
        /// the jobs add without resizing.
        /// </summary>
        public NativeList<CullingResult> Results;

        /// <summary>
        /// Capacity follows the length of Positions, so Resize must grow it with the other arrays.
        /// </summary>
        public int Capacity => Positions.Length;
        
        public CullingStaticStorageData(int defaultCapacity)
        {
            Behaviours = new CulledBehaviour[defaultCapacity];
            Runtimes = new NativeArray<CullingRuntime>(defaultCapacity, Allocator.Persistent, NativeArrayOptions.UninitializedMemory);
            Positions = new NativeArray<float3>(defaultCapacity, Allocator.Persistent, NativeArrayOptions.UninitializedMemory);
            Results = new NativeList<CullingResult>(defaultCapacity, Allocator.Persistent);
        }

        public void Dispose()
        {
            Behaviours = null;
            Runtimes.Dispose();
            Positions.Dispose();
            Results.Dispose();
        }
        
        /// <summary>
        /// Add and Update write the same three fields at the slot; the position is stored once and
        /// not re-read from any transform.
        /// </summary>
        void IStorage<CullingData>.Add(int slot, CullingData data)
        {
            Behaviours[slot] = data.Behaviour;
            Runtimes[slot] = data.Runtime;
            Positions[slot] = data.Position;
        }
        
        void IStorage<CullingData>.Update(int slot, CullingData data)
        {
            Behaviours[slot] = data.Behaviour;
            Runtimes[slot] = data.Runtime;
            Positions[slot] = data.Position;
        }

        void IStorage.Resize(int capacity)
        {
            Array.Resize(ref Behaviours, capacity);
            Runtimes.Resize(capacity, Allocator.Persistent, NativeArrayOptions.UninitializedMemory);
            Positions.Resize(capacity, Allocator.Persistent, NativeArrayOptions.UninitializedMemory);
            // Results keeps the same capacity as the arrays so a full run of changes fits with
            // AddNoResize.
            Results.SetCapacity(capacity);
        }

        void IStorage.RemoveAtSwapBack(int removedSlot, int lastSlot)
        {
            // Copies the last entry over the removed one; when the two slots coincide nothing
            // moves.
            if (removedSlot != lastSlot)
            {
                Behaviours[removedSlot] = Behaviours[lastSlot];
                Runtimes[removedSlot] = Runtimes[lastSlot];
                Positions[removedSlot] = Positions[lastSlot];
            }
        }
    }
    
    public static class CullingStaticStorage
    {
        public const int QueueThreshold = 256;
        /// <summary>
        /// Entries per work batch for the parallel job.
        /// </summary>
        public static int BatchSize = 1024;
        
        /// <summary>
        /// Starts with 1024 slots, four times QueueThreshold.
        /// </summary>
        static DeferredStorage<CullingStaticStorageData, CullingData> m_storage = new(new CullingStaticStorageData(1024), QueueThreshold);
        
        static JobHandle m_dependency;
        
        public static int DataCount => m_storage.Count;
        public static CullingStaticStorageData Data => m_storage.Data;
        
        static CullingStaticStorage()
        {
            EditorUtils.OnBeforeDomainReload(() =>
            {
                // Finishes the job before freeing the arrays it uses.
                m_dependency.Complete();
                m_storage.Data.Dispose();
            });
        }

        public static RemapTable.Handle Add(CullingData data)
        {
            var handle = m_storage.Add(data);
            TryProcessQueue();
            return handle;
        }

        public static void Remove(RemapTable.Handle handle)
        {
            m_storage.Remove(handle);
            TryProcessQueue();
        }
        
        public static void Update(RemapTable.Handle handle, CullingData data)
        {
            m_storage.Update(handle, data);
            TryProcessQueue();
        }

        public static JobHandle Schedule(NativeArray<float3> observers, bool runSync)
        {
            // While the previous job runs, the queue is not applied and no new work starts; the
            // same handle is returned.
            if (m_dependency.IsCompleted)
            {
                m_dependency.Complete();
                // Queued changes are applied before reading Count so the job sees the current
                // entries.
                m_storage.Apply();
                m_storage.Data.Results.Clear();

                if (runSync)
                {
                    // Runs serially on the main thread; m_dependency stays completed so
                    // ApplyResults can follow at once.
                    CullingJobs.RunStaticCulling(observers, m_storage.Data.Positions, m_storage.Data.Runtimes, m_storage.Count, m_storage.Data.Results);
                }
                else
                {
                    CullingJobs.StaticCulling job = new()
                    {
                        Positions = m_storage.Data.Positions,
                        Observers = observers,
                        Runtimes = m_storage.Data.Runtimes,
                        Results = m_storage.Data.Results.AsParallelWriter()
                    };

                    // Covers indices 0 to Count - 1 only, leaving unused capacity untouched.
                    m_dependency = job.Schedule(m_storage.Count, BatchSize);
                }
            }

            return m_dependency;
        }

        public static void ApplyResults()
        {
            // Skipped while the job is still running; results stay for a later call unless a
            // Schedule clears them first.
            if (m_dependency.IsCompleted)
            {
                m_dependency.Complete();
                CullingJobs.ApplyResults(m_storage.Data.Behaviours, m_storage.Data.Results);
                // Cleared so each change is reported once.
                m_storage.Data.Results.Clear();
            }
        }
        
        static void TryProcessQueue()
        {
            // Both conditions must hold: a full queue still waits while a job holds the arrays.
            if (m_storage.QueueSize >= QueueThreshold && m_dependency.IsCompleted)
            {
                m_dependency.Complete();
                m_storage.Apply();
            }
        }
    }
}
