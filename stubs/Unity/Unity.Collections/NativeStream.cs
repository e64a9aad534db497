// Stand-in for the Unity.Collections package's NativeStream: per for-each index, a block of values written in order and read back in order; copies share the blocks.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Unity.Collections
{
    public struct NativeStream
    {
        private List<byte>[] m_Blocks;
        private int[] m_Counts;

        public NativeStream(int bufferCount, Allocator allocator)
        {
            m_Blocks = new List<byte>[bufferCount];
            m_Counts = new int[bufferCount];
            for (int i = 0; i < bufferCount; i++)
            {
                m_Blocks[i] = new List<byte>();
            }
        }

        public Writer AsWriter()
        {
            return new Writer { m_Stream = this };
        }

        public Reader AsReader()
        {
            return new Reader { m_Stream = this };
        }

        public struct Writer
        {
            internal NativeStream m_Stream;
            private int m_Index;

            public void BeginForEachIndex(int foreachIndex)
            {
                m_Index = foreachIndex;
            }

            public void Write<T>(T value) where T : unmanaged
            {
                m_Stream.m_Blocks[m_Index].AddRange(MemoryMarshal.AsBytes(new ReadOnlySpan<T>(ref value)));
                m_Stream.m_Counts[m_Index]++;
            }
        }

        public struct Reader
        {
            internal NativeStream m_Stream;
            private int m_Index;
            private int m_Offset;

            /// <summary>Starts reading the block of the index and returns how many values were written to it.</summary>
            public int BeginForEachIndex(int foreachIndex)
            {
                m_Index = foreachIndex;
                m_Offset = 0;
                return m_Stream.m_Counts[foreachIndex];
            }

            public unsafe ref T Read<T>() where T : unmanaged
            {
                Span<byte> bytes = CollectionsMarshal.AsSpan(m_Stream.m_Blocks[m_Index]).Slice(m_Offset, sizeof(T));
                m_Offset += sizeof(T);
                return ref MemoryMarshal.AsRef<T>(bytes);
            }
        }
    }
}
