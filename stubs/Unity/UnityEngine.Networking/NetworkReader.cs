// Stand-in for the UNet HLAPI (forked) UnityEngine.Networking.NetworkReader: reads back what NetworkWriter wrote.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>Reads the byte layout of NetworkWriter from an array; reading past the end throws.</summary>
    public class NetworkReader
    {
        private readonly byte[] m_buffer;
        private int m_position;

        public NetworkReader(byte[] buffer)
        {
            m_buffer = buffer;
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
            string value = Encoding.UTF8.GetString(m_buffer, m_position, (int)length - 1);
            m_position += (int)length - 1;
            return value;
        }

        /// <summary>The spawned identity with the netId read, null for 0 or an unknown id.</summary>
        public NetworkIdentity ReadNetworkIdentity()
        {
            NetworkIdentity.s_spawned.TryGetValue(ReadPackedUInt32(), out NetworkIdentity identity);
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
