/*
 * Global registry of the observer points that culling distances are measured from. Each struct
 * observer type gets a slot the first time its generic Store class is touched. Its static
 * constructor takes the next index, registers a position callback and a name, and writes the
 * starting position. UpdatePositions later refreshes the shared NativeArray that the culling
 * storages receive.
 */
using System;
using System.Runtime.CompilerServices;
using Unity.Burst;
using Unity.Collections;
using Unity.Mathematics;

namespace Rock.Unity.Culling
{
    public static class CullingObservers
    {
        public delegate bool TryGetPositionDelegate(out float3 position);
        
        static int m_count = 0;
        /// <summary>
        /// Managed stores created with size 8, indexed by observer slot and parallel to
        /// m_positions.
        /// </summary>
        static ArrayStore<TryGetPositionDelegate> m_updates = new (8);
        static ArrayStore<string> m_names = new (8);
        static NativeArray<float3> m_positions = new (8, Allocator.Persistent, NativeArrayOptions.UninitializedMemory);

        public static int Count => m_count;
        public static NativeArray<float3> Positions => m_positions;
        
        static CullingObservers()
        { 
            // Frees the persistent native array before an editor domain reload.
            EditorUtils.OnBeforeDomainReload(() => m_positions.Dispose());
        }

        public static void UpdatePositions()
        {
            for (int i = 0; i < m_count; i++)
            {
                // A failed query leaves the previous position in place instead of overwriting it.
                if (m_updates[i](out var position))
                {
                    m_positions[i] = position;
                }
            }
        }

        public static string GetDebugName(int index) => m_names[index];
        public static bool TryGetPosition(int index, out float3 position) => m_updates[index](out position);

        public static class Store<TObserver> where TObserver : struct, ICullingObserver
        {
            public static readonly int Index;
            
            static TObserver m_instance;
            
            static Store()
            {
                // Runs once per TObserver type, on first access, so each type gets exactly one
                // index and m_count grows by one.
                Index = m_count++;
                m_instance.Initialize();
                m_updates[Index] = UpdatePosition;
                m_names[Index] = typeof(TObserver).Name;
                
                if(!m_instance.TryGetPosition(out float3 position))
                {
                    // An observer with no position yet starts at the origin.
                    position = new float3();
                }

                // Doubles the native array when the new index falls past its end. For example, the
                // ninth observer (index 8) grows the array from 8 to 16 entries before the slot is
                // written below.
                if (Index >= m_positions.Length)
                {
                    NativeArrayExtensions.Resize(ref m_positions, m_positions.Length * 2, Allocator.Persistent);
                }

                m_positions[Index] = position;
            }

            static bool UpdatePosition(out float3 position)
            {
                return m_instance.TryGetPosition(out position);
            }
        }
    }
}
