// Stand-in for the Unity.Collections package's UnsafeList<T>: a length and capacity over a block of native memory.
using System;
using System.Threading;

namespace Unity.Collections.LowLevel.Unsafe
{
    public unsafe struct UnsafeList<T> where T : unmanaged
    {
        public T* Ptr;
        public int m_length;
        public int m_capacity;

        /// <summary>Appends within the capacity; safe to call from several threads at once.</summary>
        public void AddNoResize(T value)
        {
            int index = Interlocked.Increment(ref m_length) - 1;
            if (index >= m_capacity)
            {
                Interlocked.Decrement(ref m_length);
                throw new InvalidOperationException($"AddNoResize: the list is full (capacity {m_capacity}).");
            }
            Ptr[index] = value;
        }
    }
}
