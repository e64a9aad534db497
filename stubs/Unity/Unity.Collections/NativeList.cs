// Stand-in for the Unity.Collections package's NativeList<T>: a handle to one growable UnsafeList in native memory; copies share it.
using System;
using System.Runtime.InteropServices;
using Unity.Collections.LowLevel.Unsafe;

namespace Unity.Collections
{
    public unsafe struct NativeList<T> : IDisposable where T : unmanaged
    {
        private UnsafeList<T>* m_ListData;

        /// <summary>
        /// The allocator argument is ignored in this stub: memory always comes from NativeMemory
        /// and stays until Dispose, unlike Unity, which allocates from the allocator it is given.
        /// </summary>
        public NativeList(int initialCapacity, Allocator allocator)
        {
            m_ListData = (UnsafeList<T>*)NativeMemory.AllocZeroed((nuint)sizeof(UnsafeList<T>));
            m_ListData->Ptr = (T*)NativeMemory.Alloc((nuint)(initialCapacity * sizeof(T)));
            m_ListData->m_capacity = initialCapacity;
        }

        public int Length => m_ListData->m_length;

        public void Clear()
        {
            m_ListData->m_length = 0;
        }

        /// <summary>Sets the capacity; the length only drops to it when it was larger.</summary>
        public void SetCapacity(int capacity)
        {
            m_ListData->Ptr = (T*)NativeMemory.Realloc(m_ListData->Ptr, (nuint)(capacity * sizeof(T)));
            m_ListData->m_capacity = capacity;
            m_ListData->m_length = System.Math.Min(m_ListData->m_length, capacity);
        }

        public NativeArray<T> AsArray()
        {
            return new NativeArray<T>(m_ListData->Ptr, m_ListData->m_length);
        }

        public ParallelWriter AsParallelWriter()
        {
            return new ParallelWriter { m_ListData = m_ListData };
        }

        public Span<T>.Enumerator GetEnumerator()
        {
            return new Span<T>(m_ListData->Ptr, m_ListData->m_length).GetEnumerator();
        }

        public UnsafeList<T>* GetUnsafeList()
        {
            return m_ListData;
        }

        public void Dispose()
        {
            NativeMemory.Free(m_ListData->Ptr);
            NativeMemory.Free(m_ListData);
            m_ListData = null;
        }

        public struct ParallelWriter
        {
            internal UnsafeList<T>* m_ListData;

            public void AddNoResize(T value)
            {
                m_ListData->AddNoResize(value);
            }
        }
    }
}
