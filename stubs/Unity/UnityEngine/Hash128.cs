// Stand-in for the Unity engine's UnityEngine.Hash128: only the members that src/ calls.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    /// <summary>
    /// A 128-bit hash value (16 bytes).
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct Hash128 : IEquatable<Hash128>
    {
        private ulong u64_0;
        private ulong u64_1;

        public Hash128(ulong u64_0, ulong u64_1)
        {
            this.u64_0 = u64_0;
            this.u64_1 = u64_1;
        }

        public bool Equals(Hash128 other)
        {
            return u64_0 == other.u64_0 && u64_1 == other.u64_1;
        }

        public override bool Equals(object obj)
        {
            return obj is Hash128 other && Equals(other);
        }

        public override int GetHashCode()
        {
            return (u64_0 ^ (u64_1 * 31)).GetHashCode();
        }

        /// <summary>
        /// The 16 bytes in memory order as 32 lowercase hex digits.
        /// </summary>
        public override string ToString()
        {
            var chars = new char[32];
            WriteBytes(u64_0, chars, 0);
            WriteBytes(u64_1, chars, 16);
            return new string(chars);
        }

        private static void WriteBytes(ulong value, char[] chars, int start)
        {
            const string digits = "0123456789abcdef";
            for (int i = 0; i < 8; i++)
            {
                int b = (int)(value >> (i * 8)) & 0xff;
                chars[start + i * 2] = digits[b >> 4];
                chars[start + i * 2 + 1] = digits[b & 0xf];
            }
        }

        public static bool operator ==(Hash128 a, Hash128 b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(Hash128 a, Hash128 b)
        {
            return !a.Equals(b);
        }
    }
}
