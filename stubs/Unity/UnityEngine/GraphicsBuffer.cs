// Stand-in for the Unity engine's GraphicsBuffer: holds the bytes that SetData uploads, for GetData to read back.
using System;
using System.Runtime.InteropServices;
using Unity.Collections;

namespace UnityEngine
{
    public sealed class GraphicsBuffer
    {
        private readonly byte[] m_Data;

        /// <summary>
        /// Target ignored, sizes unchecked; Unity rejects invalid sizes.
        /// </summary>
        public GraphicsBuffer(Target target, int count, int stride)
        {
            m_Data = new byte[count * stride];
        }

        public void SetData<T>(NativeArray<T> data) where T : struct
        {
            MemoryMarshal.AsBytes(data.AsReadOnlySpan()).CopyTo(m_Data);
        }

        public void GetData<T>(T[] data) where T : struct
        {
            MemoryMarshal.Cast<byte, T>(m_Data).Slice(0, data.Length).CopyTo(data);
        }

        public enum Target
        {
            Structured = 16,
        }
    }
}
