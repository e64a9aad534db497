/*
 * Holds a value of any of the twelve C# primitive numeric types (bool, char, the integers, float,
 * double) as one long plus its TypeCode. Integers are widened into the long, and a ulong keeps its
 * bits, so values above long.MaxValue read as negative. Float and double are widened to double and
 * stored as that double's bit pattern. The default struct has TypeCode.Empty and zero bits, so
 * IsNull is true and it compares equal to any integer zero.
 */
using System;

/// <summary>A number (bool, char, integer or floating point) that remembers its primitive type.</summary>
public readonly struct NumericValue
{
    // Integers (and bool/char) are stored as their 64-bit value, floats and doubles as the bits of a double.
    private readonly long m_bits;
    private readonly TypeCode m_typeCode;

    private NumericValue(long bits, TypeCode typeCode)
    {
        m_bits = bits;
        m_typeCode = typeCode;
    }

    /// <summary>
    /// Float values arrive here already widened to double, so Single and Double share the same
    /// storage and are both read back through Floating.
    /// </summary>
    private NumericValue(double value, TypeCode typeCode)
    {
        m_bits = BitConverter.DoubleToInt64Bits(value);
        m_typeCode = typeCode;
    }

    /// <summary>The primitive type of the value, null for the default value.</summary>
    public Type Type
    {
        get
        {
            // Only Empty can reach the default branch, because the constructors are private and
            // every implicit conversion sets one of the listed codes.
            switch (m_typeCode)
            {
                case TypeCode.Boolean: return typeof(bool);
                case TypeCode.Char: return typeof(char);
                case TypeCode.SByte: return typeof(sbyte);
                case TypeCode.Byte: return typeof(byte);
                case TypeCode.Int16: return typeof(short);
                case TypeCode.UInt16: return typeof(ushort);
                case TypeCode.Int32: return typeof(int);
                case TypeCode.UInt32: return typeof(uint);
                case TypeCode.Int64: return typeof(long);
                case TypeCode.UInt64: return typeof(ulong);
                case TypeCode.Single: return typeof(float);
                case TypeCode.Double: return typeof(double);
                default: return null;
            }
        }
    }

    public bool IsNull => m_typeCode == TypeCode.Empty;

    public bool IsNaN => IsFloating && double.IsNaN(Floating);

    public bool IsPositiveInfinity => IsFloating && double.IsPositiveInfinity(Floating);

    public bool IsNegativeInfinity => IsFloating && double.IsNegativeInfinity(Floating);

    public bool IsNegative
    {
        get
        {
            if (IsFloating)
                return Floating < 0;
            // Bool, char and the unsigned types are never negative; a UInt64 above long.MaxValue
            // has negative bits but is not in IsSigned.
            return IsSigned && m_bits < 0;
        }
    }

    /// <summary>
    /// For floats, -0.0 also counts as zero.
    /// </summary>
    public bool IsZero => IsFloating ? Floating == 0 : m_bits == 0;

    /// <summary>The absolute value, of the same type.</summary>
    public NumericValue AbsoluteValue
    {
        get
        {
            if (IsFloating)
                return new NumericValue(Math.Abs(Floating), m_typeCode);
            // The negation is done on the 64-bit value. For example, an Int32 of -5 (bits -5)
            // becomes bits 5, still with TypeCode Int32.
            if (IsSigned && m_bits < 0)
                return new NumericValue(unchecked(-m_bits), m_typeCode);
            return this;
        }
    }

    public bool AsBool => IsFloating ? Floating != 0 : m_bits != 0;

    public char AsChar => IsFloating ? (char) Floating : (char) m_bits;

    /// <summary>
    /// Floating values truncate toward zero (3.9 gives 3, -3.9 gives -3); integer values keep only
    /// the low 32 bits of the long.
    /// </summary>
    public int AsInt => IsFloating ? (int) Floating : (int) m_bits;

    public uint AsUInt => IsFloating ? (uint) Floating : (uint) m_bits;

    public long AsInt64 => IsFloating ? (long) Floating : m_bits;

    public ulong AsUInt64 => IsFloating ? (ulong) Floating : (ulong) m_bits;

    public float AsFloat
    {
        get
        {
            if (IsFloating)
                return (float) Floating;
            // UInt64 goes through ulong so that a value with the top bit set converts as a large
            // positive number. For example, ulong.MaxValue, stored as bits -1, gives about 1.8e19
            // rather than -1.
            return m_typeCode == TypeCode.UInt64 ? (ulong) m_bits : (float) m_bits;
        }
    }

    public double AsDouble
    {
        get
        {
            if (IsFloating)
                return Floating;
            return m_typeCode == TypeCode.UInt64 ? (ulong) m_bits : (double) m_bits;
        }
    }

    private bool IsFloating => m_typeCode == TypeCode.Single || m_typeCode == TypeCode.Double;

    private bool IsSigned => m_typeCode == TypeCode.SByte || m_typeCode == TypeCode.Int16 ||
                             m_typeCode == TypeCode.Int32 || m_typeCode == TypeCode.Int64;

    /// <summary>
    /// Only meaningful for Single or Double; every caller checks IsFloating first.
    /// </summary>
    private double Floating => BitConverter.Int64BitsToDouble(m_bits);

    public TypeCode GetTypeCode()
    {
        return m_typeCode;
    }

    /// <summary>Numeric equality; NaN equals NaN so that an unchanged value is never seen as a change.</summary>
    public bool Equals(NumericValue other)
    {
        // If either side is floating, both are compared as doubles, so int 1 equals float 1.0.
        // double.Equals treats NaN as equal to NaN, which == does not.
        if (IsFloating || other.IsFloating)
            return AsDouble.Equals(other.AsDouble);
        // A UInt64 with its top bit set shares bit patterns with negative Int64 values
        // (ulong.MaxValue and -1 are both bits -1), so it matches only another UInt64 with the
        // same bits.
        if (m_typeCode == TypeCode.UInt64 && m_bits < 0 || other.m_typeCode == TypeCode.UInt64 && other.m_bits < 0)
            return m_typeCode == other.m_typeCode && m_bits == other.m_bits;
        // In every other case the type is ignored: int 65, byte 65 and char 'A' are all equal, and
        // so are true and int 1.
        return m_bits == other.m_bits;
    }

    public static implicit operator NumericValue(bool value) => new NumericValue(value ? 1L : 0L, TypeCode.Boolean);
    public static implicit operator NumericValue(char value) => new NumericValue(value, TypeCode.Char);
    public static implicit operator NumericValue(sbyte value) => new NumericValue(value, TypeCode.SByte);
    public static implicit operator NumericValue(byte value) => new NumericValue(value, TypeCode.Byte);
    public static implicit operator NumericValue(short value) => new NumericValue(value, TypeCode.Int16);
    public static implicit operator NumericValue(ushort value) => new NumericValue(value, TypeCode.UInt16);
    public static implicit operator NumericValue(int value) => new NumericValue(value, TypeCode.Int32);
    public static implicit operator NumericValue(uint value) => new NumericValue(value, TypeCode.UInt32);
    public static implicit operator NumericValue(long value) => new NumericValue(value, TypeCode.Int64);
    /// <summary>
    /// The ulong is reinterpreted as long bits; the UInt64 code is what lets AsDouble, AsFloat and
    /// Equals read it back as unsigned.
    /// </summary>
    public static implicit operator NumericValue(ulong value) => new NumericValue(unchecked((long) value), TypeCode.UInt64);
    public static implicit operator NumericValue(float value) => new NumericValue(value, TypeCode.Single);
    public static implicit operator NumericValue(double value) => new NumericValue(value, TypeCode.Double);
}
