/*
 * Converts between NumericValue and concrete primitives in three ways: generic reads via GetValue,
 * creation from any IConvertible struct, and boxing to and from object. Every path picks a branch
 * by comparing a runtime or stored Type against the same fixed set of primitives. A type outside
 * that set falls through to a default result rather than throwing. ConcatFormat uses the same
 * dispatch to call the formatting overload for the stored type.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

public static class NumericValueExtensions
{
    public static object AsObject(this NumericValue value)
    {
        return Box(value);
    }

    /// <summary>
    /// Matches typeof(T) against each supported primitive and passes the value it reads through
    /// Utils.Cast to T. An unlisted type that fits the constraints, such as decimal, gets
    /// default(T), which is 0.
    /// </summary>
    public static T GetValue<T>(this NumericValue value) where T : unmanaged, IConvertible
    {
        if (typeof(T) == typeof(bool))
            return Utils.Cast<bool, T>(value.AsBool);
        if (typeof(T) == typeof(float))
            return Utils.Cast<float, T>(value.AsFloat);
        if (typeof(T) == typeof(double))
            return Utils.Cast<double, T>(value.AsDouble);
        if (typeof(T) == typeof(ulong))
            return Utils.Cast<ulong, T>(value.AsUInt64);
        if (typeof(T) == typeof(long))
            return Utils.Cast<long, T>(value.AsInt64);
        // The 32-bit and narrower integer types all read AsInt64 and truncate, so a stored 70000
        // read as ushort gives 4464.
        if (typeof(T) == typeof(uint))
            return Utils.Cast<uint, T>((uint) value.AsInt64);
        if (typeof(T) == typeof(int))
            return Utils.Cast<int, T>((int) value.AsInt64);
        if (typeof(T) == typeof(ushort))
            return Utils.Cast<ushort, T>((ushort) value.AsInt64);
        if (typeof(T) == typeof(short))
            return Utils.Cast<short, T>((short) value.AsInt64);
        if (typeof(T) == typeof(byte))
            return Utils.Cast<byte, T>((byte) value.AsInt64);
        if (typeof(T) == typeof(sbyte))
            return Utils.Cast<sbyte, T>((sbyte) value.AsInt64);
        if (typeof(T) == typeof(char))
            return Utils.Cast<char, T>((char) value.AsInt64);
        return default;
    }

    public static NumericValue Create<T>(T value) where T : struct, IConvertible
    {
        // An enum reports its underlying type's code, so an Int32-based enum takes the Int32
        // branch. Each return relies on NumericValue converting implicitly from that primitive.
        switch (value.GetTypeCode())
        {
            case TypeCode.Boolean:
                return value.ToBoolean(null);
            case TypeCode.Single:
                return value.ToSingle(null);
            case TypeCode.Double:
                return value.ToDouble(null);
            case TypeCode.UInt64:
                return value.ToUInt64(null);
            case TypeCode.Int64:
                return value.ToInt64(null);
            case TypeCode.UInt32:
                return value.ToUInt32(null);
            case TypeCode.Int32:
                return value.ToInt32(null);
            case TypeCode.UInt16:
                return value.ToUInt16(null);
            case TypeCode.Int16:
                return value.ToInt16(null);
            case TypeCode.Byte:
                return value.ToByte(null);
            case TypeCode.SByte:
                return value.ToSByte(null);
            case TypeCode.Char:
                return value.ToChar(null);
        }

        // Decimal, DateTime and other unlisted codes yield a default NumericValue.
        return default;
    }

    public static NumericValue Unbox(object value)
    {
        // A null argument throws NullReferenceException here.
        var type = value.GetType();
        // Only exact runtime types match, so a boxed enum is not treated as an int here and falls
        // through to the default result.
        if (type == typeof(NumericValue))
            return (NumericValue) value;
        if (type == typeof(bool))
            return (bool) value;
        if (type == typeof(float))
            return (float) value;
        if (type == typeof(double))
            return (double) value;
        if (type == typeof(ulong))
            return (ulong) value;
        if (type == typeof(long))
            return (long) value;
        if (type == typeof(uint))
            return (uint) value;
        if (type == typeof(int))
            return (int) value;
        if (type == typeof(ushort))
            return (ushort) value;
        if (type == typeof(short))
            return (short) value;
        if (type == typeof(byte))
            return (byte) value;
        if (type == typeof(sbyte))
            return (sbyte) value;
        if (type == typeof(char))
            return (char) value;
        return default;
    }

    public static object Box(NumericValue value)
    {
        // Dispatches on the type recorded in the value rather than on any one accessor, and an
        // unrecognised Type returns null.
        Type type = value.Type;
        if (type == typeof(bool))
            return value.AsBool;
        if (type == typeof(float))
            return value.AsFloat;
        if (type == typeof(double))
            return value.AsDouble;
        if (type == typeof(ulong))
            return value.AsUInt64;
        if (type == typeof(long))
            return value.AsInt64;
        // Narrower integers are read through AsInt64 and truncated, the same way GetValue does it.
        if (type == typeof(uint))
            return (uint) value.AsInt64;
        if (type == typeof(int))
            return (int) value.AsInt64;
        if (type == typeof(ushort))
            return (ushort) value.AsInt64;
        if (type == typeof(short))
            return (short) value.AsInt64;
        if (type == typeof(byte))
            return (byte) value.AsInt64;
        if (type == typeof(sbyte))
            return (sbyte) value.AsInt64;
        if (type == typeof(char))
            return (char) value.AsInt64;
        return default;
    }

    public static StringBuilder ConcatFormat(this StringBuilder stringBuilder,
        ReadOnlySpan<char> formatString, NumericValue value)
    {
        // Each branch forwards to the ConcatFormat overload for the stored primitive, so the
        // format string is applied to a value of that type.
        if (value.Type == typeof(bool))
            return stringBuilder.ConcatFormat(formatString, value.AsBool);
        if (value.Type == typeof(float))
            return stringBuilder.ConcatFormat(formatString, value.AsFloat);
        if (value.Type == typeof(double))
            return stringBuilder.ConcatFormat(formatString, value.AsDouble);
        if (value.Type == typeof(ulong))
            return stringBuilder.ConcatFormat(formatString, value.AsUInt64);
        if (value.Type == typeof(long))
            return stringBuilder.ConcatFormat(formatString, value.AsInt64);
        if (value.Type == typeof(uint))
            return stringBuilder.ConcatFormat(formatString, (uint) value.AsInt64);
        if (value.Type == typeof(ushort))
            return stringBuilder.ConcatFormat(formatString, (ushort) value.AsInt64);
        if (value.Type == typeof(short))
            return stringBuilder.ConcatFormat(formatString, (short) value.AsInt64);
        if (value.Type == typeof(byte))
            return stringBuilder.ConcatFormat(formatString, (byte) value.AsInt64);
        if (value.Type == typeof(sbyte))
            return stringBuilder.ConcatFormat(formatString, (sbyte) value.AsInt64);
        if (value.Type == typeof(char))
            return stringBuilder.ConcatFormat(formatString, (char) value.AsInt64);
        if (value.Type == typeof(int))
            return stringBuilder.ConcatFormat(formatString, (int) value.AsInt64);
        // A stored type outside the list formats an empty string instead of throwing.
        return stringBuilder.ConcatFormat(formatString, "");
    }
}
