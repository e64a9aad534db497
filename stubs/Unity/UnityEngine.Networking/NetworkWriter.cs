// Stand-in for the UNet HLAPI (forked) UnityEngine.Networking.NetworkWriter: writes values as bytes into a growing buffer.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>Little-endian fixed-size values, packed (7 bits a byte) unsigned ints, length-prefixed UTF-8 strings.</summary>
    public class NetworkWriter
    {
        private byte[] m_buffer = new byte[64];
        private int m_position;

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
            foreach (byte b in bytes)
            {
                Put(b);
            }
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
                Array.Resize(ref m_buffer, m_buffer.Length * 2);
            }
            m_buffer[m_position++] = value;
        }
    }
}
