/*
 * A 128-bit identifier stored as four uints, so it stays blittable and serializable. It orders
 * lexicographically by Value0 through Value3, parses from a 32-character hex string, and converts
 * to and from System.Guid, NetworkHash128 and Hash128. The Guid conversions repack the Guid's
 * parts through MathUtil.ReverseHalfBytes, while the hash conversions reinterpret the same 16
 * bytes directly. GuidObsoleteUtils handles a separate format made of two ulongs.
 */
using System;
using UnityEngine.Networking;
using Unity.Collections.LowLevel.Unsafe;
using UnityEngine;

namespace Rock
{
    /// <summary>
    /// Blittable GUID type.
    /// </summary>
    [Serializable]
    public partial struct GUID : System.IEquatable<GUID>, IComparable, IComparable<GUID>
    {
        public static readonly GUID Empty = new GUID();
        /// <summary>
        /// Every field is all ones, so no value compares greater than this one.
        /// </summary>
        public static readonly GUID MaxValue = new GUID(uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue);

        // Public for serialization.
        public uint Value0;
        public uint Value1;
        public uint Value2;
        public uint Value3;

        /// <summary>
        /// The all-zero GUID, which also equals Empty, counts as invalid.
        /// </summary>
        public bool IsValid => !IsZero;
        public bool IsZero => (Value0 == 0 && Value1 == 0 && Value2 == 0 && Value3 == 0);

        /// <summary>
        /// Returns a new GUID.
        /// See: http://answers.unity3d.com/questions/1125709/unity-guid-creation.html.
        /// </summary>
        public static GUID Create()
        {
            return (GUID)Guid.NewGuid();
        }

        public GUID(uint value0, uint value1, uint value2, uint value3)
        {
            Value0 = value0;
            Value1 = value1;
            Value2 = value2;
            Value3 = value3;
        }

        public int CompareTo(GUID other)
        {
            // Compares the fields as unsigned values from Value0 down to Value3, and the first
            // difference decides the result.
            if (Value0 != other.Value0)
            {
                return Value0.CompareTo(other.Value0);
            }
            else if (Value1 != other.Value1)
            {
                return Value1.CompareTo(other.Value1);
            }
            else if (Value2 != other.Value2)
            {
                return Value2.CompareTo(other.Value2);
            }
            else
            {
                return Value3.CompareTo(other.Value3);
            }
        }

        public int CompareTo(object obj)
        {
            // Any GUID sorts after null; any object that is not a GUID throws an exception.
            if (obj == null) return 1;
            if (!(obj is GUID)) throw new ArgumentException("Argument must be GUID or null");
            return CompareTo((GUID)obj);
        }

        public bool Equals(GUID other)
        {
            return Value0 == other.Value0 && Value1 == other.Value1 && Value2 == other.Value2 && Value3 == other.Value3;
        }
        public override bool Equals(object obj)
        {
            return obj is GUID && Equals((GUID)obj);
        }

        public ulong GetLongHash()
        {
            // The ^ operator binds tighter than |, so the low 32 bits hold Value0 ^ Value2 and the
            // high 32 bits hold Value1 ^ Value3.
            return Value0 ^ Value2 | ((ulong)Value1 ^ Value3) << 32;
        }

        public override int GetHashCode()
        {
            return (int)(Value0 ^ Value1 ^ Value2 ^ Value3);
        }

        public static GUID Parse(string guid)
        {
            if (TryParse(guid, out GUID result))
            {
                return result;
            }
            else
            {
                // Failure returns the zero GUID, which cannot be told apart from a parsed zero
                // value.
                return default(GUID);
            }
        }

        public static bool TryParse(string guidString, out GUID guid)
        {
            // Only the first 32 characters are read, so any longer input is accepted and its extra
            // characters are ignored.
            if (guidString == null || guidString.Length < 32)
            {
                guid = default(GUID);
                return false;
            }
            else
            {
                // Non-short-circuit & runs all four parses, which ensures every out field is
                // assigned on every path.
                return ParseUInt(guidString, 0, out guid.Value0) &
                       ParseUInt(guidString, 1, out guid.Value1) &
                       ParseUInt(guidString, 2, out guid.Value2) &
                       ParseUInt(guidString, 3, out guid.Value3);
            }
        }

        private static bool ParseUInt(string str, int index, out uint value)
        {
            bool success = true;
            uint uValue = 0;
            for (int i = 0; i < 8; i++)
            {
                // Each field reads 8 characters starting at index*8. The i-th character is shifted
                // left by i*4 bits, so the first character fills the lowest four bits. A bad digit
                // clears success, but the loop continues.
                success &= str[index * 8 + i].TryParseHexDigit(out byte digit);
                uValue += ((uint)digit << (i * 4));
            }

            value = uValue;
            return success;
        }

        public static bool operator ==(GUID a, GUID b)
        {
            return a.Equals(b);
        }
        public static bool operator !=(GUID a, GUID b)
        {
            return !a.Equals(b);
        }

        public static bool operator <(GUID x, GUID y)
        {
            // Uses the same field-by-field order as CompareTo.
            if (x.Value0 != y.Value0)
            {
                return x.Value0 < y.Value0;
            }
            else if (x.Value1 != y.Value1)
            {
                return x.Value1 < y.Value1;
            }
            else if (x.Value2 != y.Value2)
            {
                return x.Value2 < y.Value2;
            }
            else
            {
                return x.Value3 < y.Value3;
            }
        }
        public static bool operator >(GUID x, GUID y)
        {
            if (x.Value0 != y.Value0)
            {
                return x.Value0 > y.Value0;
            }
            else if (x.Value1 != y.Value1)
            {
                return x.Value1 > y.Value1;
            }
            else if (x.Value2 != y.Value2)
            {
                return x.Value2 > y.Value2;
            }
            else
            {
                return x.Value3 > y.Value3;
            }
        }

        public static implicit operator GUID(Guid guid)
        {
            GuidUnion union = (GuidUnion)guid;
            GUID result;
            result.Value0 = MathUtil.ReverseHalfBytes((uint)union.A);
            // The cast to ushort stops a negative C from sign-extending into the upper half that
            // holds B.
            result.Value1 = MathUtil.ReverseHalfBytes((uint)(union.B << 16 | (ushort)union.C));
            result.Value2 = MathUtil.ReverseHalfBytes((uint)union.D << 24 | (uint)union.E << 16 | (uint)union.F << 8 | union.G);
            result.Value3 = MathUtil.ReverseHalfBytes((uint)union.H << 24 | (uint)union.I << 16 | (uint)union.J << 8 | union.K);
            return result;
        }
        public static implicit operator Guid(GUID guid)
        {
            // guid is a by-value copy, so changing it here leaves the caller's value unchanged.
            guid.Value0 = MathUtil.ReverseHalfBytes(guid.Value0);
            guid.Value1 = MathUtil.ReverseHalfBytes(guid.Value1);
            guid.Value2 = MathUtil.ReverseHalfBytes(guid.Value2);
            guid.Value3 = MathUtil.ReverseHalfBytes(guid.Value3);

            GuidUnion union = default(GuidUnion);
            union.A = (int)guid.Value0;
            union.B = (short)(guid.Value1 >> 16);
            union.C = (short)guid.Value1;
            union.D = (byte)(guid.Value2 >> 24);
            union.E = (byte)(guid.Value2 >> 16);
            union.F = (byte)(guid.Value2 >> 8);
            union.G = (byte)guid.Value2;
            union.H = (byte)(guid.Value3 >> 24);
            union.I = (byte)(guid.Value3 >> 16);
            union.J = (byte)(guid.Value3 >> 8);
            union.K = (byte)guid.Value3;
            return union.Guid;
        }

        public static implicit operator NetworkHash128(GUID guid)
        {
            // Reinterprets the 16 bytes in place with no per-field conversion, so the result
            // follows the field order.
            return UnsafeUtility.As<GUID, NetworkHash128>(ref guid);
        }
        public static implicit operator GUID(NetworkHash128 hash)
        {
            return UnsafeUtility.As<NetworkHash128, GUID>(ref hash);
        }

        public static implicit operator Hash128(GUID guid)
        {
            return UnsafeUtility.As<GUID, Hash128>(ref guid);
        }
        public static implicit operator GUID(Hash128 hash)
        {
            return UnsafeUtility.As<Hash128, GUID>(ref hash);
        }
    }

    /// <summary>
    /// Helper functions for the obsolete two-part GUID string format.
    /// </summary>
    public static class GuidObsoleteUtils
    {
        public static string ToString(ulong a, ulong b)
        {
            // Writes each ulong as 16 lowercase hex digits, most significant digit first, for 32
            // characters in total.
            return string.Format("{0:x16}{1:x16}", a, b);
        }

        public static void Parse(string guid, out ulong a, out ulong b)
        {
            a = 0;
            b = 0;

            // A null or empty string leaves both outputs at zero.
            if (string.IsNullOrEmpty(guid))
            {
                return;
            }

            if (guid.Length < 32)
            {
                // Short input is left-padded with zeros. For example, "1" becomes 31 zeros
                // followed by "1", which gives a = 0 and b = 1.
                guid = new string('0', 32 - guid.Length) + guid;
            }

            for (int i = 0; i< 8; ++i)
            {
                ulong x = (uint)guid[i * 2].HexToNumber();
                ulong y = (uint)guid[i * 2 + 1].HexToNumber();
                var c = x * 16 + y;
                // Each pair of characters forms one byte, and pair i is shifted by (7-i)*8 bits.
                // This matches the order that ToString writes.
                a += c << (7 - i) * 8;
            }

            for (int i = 0; i < 8; ++i)
            {
                ulong x = (uint)guid[16 + i * 2].HexToNumber();
                ulong y = (uint)guid[16 + i * 2 + 1].HexToNumber();
                var c = x * 16 + y;
                b += c << (7 - i) * 8;
            }
        }
    }
}
