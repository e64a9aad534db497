/*
 * Keeps culling entries whose positions come from live transforms in parallel managed and native
 * arrays, and runs the per-entry visibility job over them. Add, Remove and Update hand data to a
 * DeferredStorage, which queues changes and writes them into CullingDynamicStorageData through its
 * IStorage members when Apply is called. Apply runs only while no culling job is in flight: either
 * when the queue reaches QueueThreshold or at the start of Schedule. Callers schedule the job,
 * then call ApplyResults once it finishes, which passes visibility changes to the behaviours
 * before the next Schedule clears the results.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine.Jobs;

namespace Rock.Unity.Culling
{
    /// <summary>
    /// Slot i of Behaviours, TransformComponents and Runtimes describes the same entry, so every
    /// change must touch all three in step.
    /// </summary>
    public struct CullingDynamicStorageData : IStorage<CullingData>
    {
        public CulledBehaviour[]    Behaviours;
        public TransformAccessArray TransformComponents;
        public NativeArray<CullingRuntime> Runtimes;
        
        /// <summary>
        /// Holds only the entries whose visibility changed in the last run; jobs append with
        /// AddNoResize, so its capacity is kept equal to the storage capacity.
        /// </summary>
        public NativeList<CullingResult> Results;

        /// <summary>
        /// Capacity is read from the transform array, so Resize must grow it together with the
        /// other arrays.
        /// </summary>
        public int Capacity => TransformComponents.capacity;
        
        public CullingDynamicStorageData(int defaultCapacity)
        {
            Behaviours = new CulledBehaviour[defaultCapacity];
            TransformComponents = new TransformAccessArray(defaultCapacity);
            // Runtimes slots are uninitialised until Add writes them, so no slot past the filled
            // entries should be read.
            Runtimes = new NativeArray<CullingRuntime>(defaultCapacity, Allocator.Persistent, NativeArrayOptions.UninitializedMemory);
            Results = new NativeList<CullingResult>(defaultCapacity, Allocator.Persistent);
        }

        public void Dispose()
        {
            Behaviours = null;
            TransformComponents.Dispose();
            Runtimes.Dispose();
            Results.Dispose();
        }
        
        void IStorage<CullingData>.Add(int slot, CullingData data)
        {
            Behaviours[slot] = data.Behaviour;
            // TransformAccessArray only appends, so this keeps slots aligned only when slot equals
            // the current transform count.
            TransformComponents.Add(data.Transform);
            Runtimes[slot] = data.Runtime;
        }
        
        void IStorage<CullingData>.Update(int slot, CullingData data)
        {
            Behaviours[slot] = data.Behaviour;
            TransformComponents[slot] = data.Transform;
            Runtimes[slot] = data.Runtime;
        }

        void IStorage.Resize(int capacity)
        {
            System.Array.Resize(ref Behaviours, capacity);
            TransformComponents.Resize(capacity);
            Runtimes.Resize(capacity, Allocator.Persistent, NativeArrayOptions.UninitializedMemory);
            Results.SetCapacity(capacity);
        }

        /// <summary>
        /// TransformAccessArray.RemoveAtSwapBack moves the last transform into removedSlot itself,
        /// and the managed and runtime arrays are mirrored by hand; when the removed slot is the
        /// last one, only the transform array shrinks and the other arrays keep their old tail
        /// entry.
        /// </summary>
        void IStorage.RemoveAtSwapBack(int removedSlot, int lastSlot)
        {
            TransformComponents.RemoveAtSwapBack(removedSlot);

            if (removedSlot != lastSlot)
            {
                Behaviours[removedSlot] = Behaviours[lastSlot];
                Runtimes[removedSlot] = Runtimes[lastSlot];
            }
        }
    }
    
    public static class CullingDynamicStorage
    {
        /// <summary>
        /// Number of queued changes at which an Add, Remove or Update applies the queue at once;
        /// the initial capacity is four times this, 1024 entries.
        /// </summary>
        public const int QueueThreshold = 256;
        /// <summary>
        /// Transforms per batch passed to the parallel transform job.
        /// </summary>
        public static int BatchSize = 512;
        
        static DeferredStorage<CullingDynamicStorageData, CullingData> m_storage = new(new CullingDynamicStorageData(QueueThreshold * 4), QueueThreshold);
        
        /// <summary>
        /// Handle of the last scheduled culling job; it is default, and so reads as completed,
        /// until the first asynchronous Schedule.
        /// </summary>
        static JobHandle m_dependency;

        public static int DataCount => m_storage.Count;
        public static CullingDynamicStorageData Data => m_storage.Data;
        
        static CullingDynamicStorage()
        {
            // The job must be completed before disposing, since it still reads and writes the
            // native arrays.
            EditorUtils.OnBeforeDomainReload(() =>
            {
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

        /// <summary>
        /// If the previous job is still running, nothing is applied or scheduled and its handle is
        /// returned again.
        /// </summary>
        public static JobHandle Schedule(NativeArray<float3> observers, bool runSync)
        {
            if (m_dependency.IsCompleted)
            {
                // Complete is called even on a finished handle so the native arrays can be touched
                // from the main thread again.
                m_dependency.Complete();
                m_storage.Apply();
                // Clearing here discards any results not yet passed to ApplyResults.
                m_storage.Data.Results.Clear();

                CullingJobs.DynamicCulling job = new()
                {
                    Observers = observers,
                    Runtimes = m_storage.Data.Runtimes,
                    Results = m_storage.Data.Results.AsParallelWriter()
                };
                
                if (runSync)
                {
                    // Runs on the calling thread, so m_dependency keeps its completed handle and
                    // ApplyResults can run at once.
                    job.RunReadOnlyByRef(m_storage.Data.TransformComponents);
                }
                else
                {
                    m_dependency = job.ScheduleReadOnlyByRef(m_storage.Data.TransformComponents, BatchSize, default);
                }
            }

            return m_dependency;
        }

        public static void ApplyResults()
        {
            // Results are delivered only after the job finishes, then cleared so the same change
            // is not reported twice.
            if (m_dependency.IsCompleted)
            {
                m_dependency.Complete();
                CullingJobs.ApplyResults(m_storage.Data.Behaviours, m_storage.Data.Results);
                m_storage.Data.Results.Clear();
            }
        }
        
        static void TryProcessQueue()
        {
            // Applying needs exclusive access to the arrays, so a full queue waits until the
            // running job has finished.
            if (m_storage.QueueSize >= QueueThreshold && m_dependency.IsCompleted)
            {
                m_dependency.Complete();
                m_storage.Apply();
            }
        }
    }
}
