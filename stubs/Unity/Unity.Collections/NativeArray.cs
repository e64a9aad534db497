// Stand-in for the Unity.Collections package's NativeArray<T>: a handle to a fixed-length block of native memory; copies share it.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Unity.Collections
{
    public unsafe struct NativeArray<T> : IDisposable where T : struct
    {
        internal void* m_Buffer;
        private int m_Length;

        public NativeArray(int length, Allocator allocator, NativeArrayOptions options = NativeArrayOptions.ClearMemory)
        {
            nuint size = (nuint)(length * Unsafe.SizeOf<T>());
            // The allocator is ignored, so every array lives until Dispose; Unity frees Temp
            // memory at the end of the frame.
            m_Buffer = options == NativeArrayOptions.ClearMemory ? NativeMemory.AllocZeroed(size) : NativeMemory.Alloc(size);
            m_Length = length;
        }

        /// <summary>A view of memory that another container owns.</summary>
        internal NativeArray(void* buffer, int length)
        {
            m_Buffer = buffer;
            m_Length = length;
        }

        public int Length => m_Length;

        public T this[int index]
        {
            get { return AsReadOnlySpan()[index]; }
            readonly set { AsSpan()[index] = value; }
        }

        public readonly Span<T> AsSpan()
        {
            return new Span<T>(m_Buffer, m_Length);
        }

        public readonly ReadOnlySpan<T> AsReadOnlySpan()
        {
            return new ReadOnlySpan<T>(m_Buffer, m_Length);
        }

        public void CopyTo(T[] array)
        {
            AsReadOnlySpan().CopyTo(array);
        }

        public static void Copy(NativeArray<T> src, NativeArray<T> dst, int length)
        {
            src.AsReadOnlySpan().Slice(0, length).CopyTo(dst.AsSpan());
        }

        public void Dispose()
        {
            // Copies of the array keep the freed pointer; Unity's safety checks make such copies
            // throw after Dispose.
            NativeMemory.Free(m_Buffer);
            m_Buffer = null;
            m_Length = 0;
        }
    }
}
