// Stand-in for the UNet HLAPI (forked) UnityEngine.Networking.NetworkWriter: writes values as bytes into a growing buffer.
using System;
using System.Buffers;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>Little-endian fixed-size values, packed (7 bits a byte) unsigned ints, length-prefixed UTF-8 strings.</summary>
    public class NetworkWriter
    {
        private byte[] m_buffer = new byte[64];
        private int m_position;
        private readonly Data m_data;
        private int m_messageStart;

        public NetworkWriter()
        {
        }

        /// <summary>Writes into a pooled array at least as large as the caller's buffer; data.PooledBuffer is the array in use, to be given back by Result.Dispose.</summary>
        public NetworkWriter(Span<byte> buffer, ref Data data)
        {
            m_data = data;
            m_buffer = data.PooledBuffer = ArrayPool<byte>.Shared.Rent(Math.Max(buffer.Length, 16));
        }

        /// <summary>The bytes written so far.</summary>
        public ArraySegment<byte> WrittenData => new ArraySegment<byte>(m_buffer, 0, m_position);

        /// <summary>A message header: UInt16 body size (set by FinishMessage), then the message type.</summary>
        public void StartMessage(short msgType)
        {
            m_messageStart = m_position;
            WriteUInt16(0);
            WriteUInt16((ushort)msgType);
        }

        public void FinishMessage()
        {
            int size = m_position - m_messageStart - 4;
            m_buffer[m_messageStart] = (byte)size;
            m_buffer[m_messageStart + 1] = (byte)(size >> 8);
        }

        public void WriteByte(byte value)
        {
            Put(value);
        }

        public void WriteUInt16(ushort value)
        {
            Put((byte)value);
            Put((byte)(value >> 8));
        }

        public void WriteUInt32(uint value)
        {
            WriteInt32((int)value);
        }

        public void WriteUInt64(ulong value)
        {
            WriteUInt32((uint)value);
            WriteUInt32((uint)(value >> 32));
        }

        public void WriteVector3(Vector3 value)
        {
            WriteFloat(value.x);
            WriteFloat(value.y);
            WriteFloat(value.z);
        }

        public void WriteQuaternion(Quaternion value)
        {
            WriteFloat(value.x);
            WriteFloat(value.y);
            WriteFloat(value.z);
            WriteFloat(value.w);
        }

        public void WriteNetworkHash128(NetworkHash128 value)
        {
            WriteBytes(System.Runtime.InteropServices.MemoryMarshal.AsBytes(new ReadOnlySpan<NetworkHash128>(ref value)));
        }

        /// <summary>Packed value + 1; 0 stands for null.</summary>
        public void WriteNullablePackedUInt(uint? value)
        {
            WritePackedUInt32(value.HasValue ? value.Value + 1 : 0);
        }

        public void WriteBytes(ReadOnlySpan<byte> bytes)
        {
            foreach (byte b in bytes)
            {
                Put(b);
            }
        }

        /// <summary>UInt16 length, then the bytes.</summary>
        public void WriteBytesAndSize(ReadOnlySpan<byte> bytes)
        {
            WriteUInt16((ushort)bytes.Length);
            WriteBytes(bytes);
        }

        public byte[] ToArray()
        {
            byte[] result = new byte[m_position];
            Array.Copy(m_buffer, result, m_position);
            return result;
        }

        public void WriteBool(bool value)
        {
            Put(value ? (byte)1 : (byte)0);
        }

        public void WriteInt32(int value)
        {
            for (int i = 0; i < 4; i++)
            {
                Put((byte)(value >> (8 * i)));
            }
        }

        public void WriteFloat(float value)
        {
            WriteInt32(BitConverter.SingleToInt32Bits(value));
        }

        public void WritePackedUInt32(uint value)
        {
            while (value >= 0x80)
            {
                Put((byte)(value | 0x80));
                value >>= 7;
            }
            Put((byte)value);
        }

        /// <summary>Byte count + 1 as packed uint (0 = null), then the UTF-8 bytes.</summary>
        public void WriteString(string value)
        {
            if (value == null)
            {
                WritePackedUInt32(0);
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            WritePackedUInt32((uint)bytes.Length + 1);
            WriteBytes(bytes);
        }

        /// <summary>The identity's netId (0 for none).</summary>
        public void WriteNetworkIdentity(NetworkIdentity value)
        {
            WritePackedUInt32(value != null ? value.netId.Value : 0);
        }

        private void Put(byte value)
        {
            if (m_position == m_buffer.Length)
            {
                if (m_data != null)
                {
                    byte[] larger = ArrayPool<byte>.Shared.Rent(m_buffer.Length * 2);
                    m_buffer.CopyTo(larger, 0);
                    ArrayPool<byte>.Shared.Return(m_buffer);
                    m_buffer = m_data.PooledBuffer = larger;
                }
                else
                {
                    Array.Resize(ref m_buffer, m_buffer.Length * 2);
                }
            }
            m_buffer[m_position++] = value;
        }

        /// <summary>The pooled array that a writer over a caller's buffer writes into.</summary>
        public class Data
        {
            public byte[] PooledBuffer;
        }

        /// <summary>A finished message; Dispose gives its pooled array back.</summary>
        public readonly struct Result : IDisposable
        {
            public readonly ArraySegment<byte> WrittenData;
            private readonly byte[] m_pooledBuffer;

            public Result(ArraySegment<byte> writtenData, byte[] pooledBuffer)
            {
                WrittenData = writtenData;
                m_pooledBuffer = pooledBuffer;
            }

            public void Dispose()
            {
                if (m_pooledBuffer != null)
                {
                    ArrayPool<byte>.Shared.Return(m_pooledBuffer);
                }
            }
        }
    }
}
