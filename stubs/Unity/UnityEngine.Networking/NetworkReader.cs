// Stand-in for the UNet HLAPI (forked) UnityEngine.Networking.NetworkReader: reads back what NetworkWriter wrote.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>Reads the byte layout of NetworkWriter from an array; reading past the end throws.</summary>
    public class NetworkReader
    {
        private readonly byte[] m_buffer;
        private int m_position;
        private readonly Dictionary<uint, NetworkIdentity> m_objects = NetworkIdentity.s_spawned;

        public NetworkReader(byte[] buffer)
        {
            m_buffer = buffer;
        }

        /// <summary>A reader whose netIds name the objects of the given table (the client's, for messages it receives).</summary>
        internal NetworkReader(byte[] buffer, Dictionary<uint, NetworkIdentity> objects)
        {
            m_buffer = buffer;
            m_objects = objects;
        }

        public int Length => m_buffer.Length;

        public int Position => m_position;

        public byte ReadByte()
        {
            return Next();
        }

        public ushort ReadUInt16()
        {
            return (ushort)(Next() | Next() << 8);
        }

        public uint ReadUInt32()
        {
            return (uint)ReadInt32();
        }

        public ulong ReadUInt64()
        {
            return ReadUInt32() | (ulong)ReadUInt32() << 32;
        }

        public Vector3 ReadVector3()
        {
            return new Vector3(ReadSingle(), ReadSingle(), ReadSingle());
        }

        public Quaternion ReadQuaternion()
        {
            return new Quaternion(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
        }

        public NetworkHash128 ReadNetworkHash128()
        {
            return MemoryMarshal.Read<NetworkHash128>(ReadBytes(16));
        }

        /// <summary>Reads what WriteNullablePackedUInt wrote: 0 is null, else the value + 1.</summary>
        public uint? ReadNullablePackedUInt()
        {
            uint packed = ReadPackedUInt32();
            return packed == 0 ? null : packed - 1;
        }

        /// <summary>The next count bytes, as a view of the buffer.</summary>
        public ReadOnlySpan<byte> ReadBytes(int count)
        {
            if (count < 0 || count > m_buffer.Length - m_position)
            {
                throw new IndexOutOfRangeException("NetworkReader: read past the end of the buffer");
            }
            m_position += count;
            return new ReadOnlySpan<byte>(m_buffer, m_position - count, count);
        }

        public bool ReadBool()
        {
            return Next() != 0;
        }

        public int ReadInt32()
        {
            int value = 0;
            for (int i = 0; i < 4; i++)
            {
                value |= Next() << (8 * i);
            }
            return value;
        }

        public float ReadSingle()
        {
            return BitConverter.Int32BitsToSingle(ReadInt32());
        }

        public uint ReadPackedUInt32()
        {
            uint value = 0;
            for (int shift = 0; ; shift += 7)
            {
                byte b = Next();
                value |= (uint)(b & 0x7f) << shift;
                if (b < 0x80)
                {
                    return value;
                }
            }
        }

        public string ReadString()
        {
            uint length = ReadPackedUInt32();
            if (length == 0)
            {
                return null;
            }
            return Encoding.UTF8.GetString(ReadBytes((int)length - 1));
        }

        /// <summary>The spawned identity with the netId read, null for 0 or an unknown id.</summary>
        public NetworkIdentity ReadNetworkIdentity()
        {
            m_objects.TryGetValue(ReadPackedUInt32(), out NetworkIdentity identity);
            return identity;
        }

        private byte Next()
        {
            if (m_position >= m_buffer.Length)
            {
                throw new IndexOutOfRangeException("NetworkReader: read past the end of the buffer");
            }
            return m_buffer[m_position++];
        }
    }
}
