/*
 * An IConvertible singleton that reports TypeCode.Empty and formats as empty text. Every typed
 * conversion throws InvalidCastException.
 */
using System;

/// <summary>A value of <see cref="TypeCode.Empty" />: a format argument that writes nothing.</summary>
public sealed class NullConvertible : IConvertible
{
    /// <summary>
    /// The single shared instance; the private constructor prevents any other from being created.
    /// </summary>
    public static readonly NullConvertible Instance = new NullConvertible();

    private NullConvertible()
    {
    }

    /// <summary>
    /// Returning Empty lets code that switches on GetTypeCode tell this value apart from every
    /// typed value without converting it.
    /// </summary>
    public TypeCode GetTypeCode()
    {
        return TypeCode.Empty;
    }

    /// <summary>
    /// Both ToString overloads return empty text, whatever the provider.
    /// </summary>
    public string ToString(IFormatProvider provider)
    {
        return string.Empty;
    }

    public override string ToString()
    {
        return string.Empty;
    }

    /// <summary>
    /// All conversions are explicit interface implementations, so they are reachable only through
    /// an IConvertible reference, such as the one Convert.ToInt32(object) uses. Each one throws.
    /// </summary>
    bool IConvertible.ToBoolean(IFormatProvider provider) => throw NoValue();
    byte IConvertible.ToByte(IFormatProvider provider) => throw NoValue();
    char IConvertible.ToChar(IFormatProvider provider) => throw NoValue();
    DateTime IConvertible.ToDateTime(IFormatProvider provider) => throw NoValue();
    decimal IConvertible.ToDecimal(IFormatProvider provider) => throw NoValue();
    double IConvertible.ToDouble(IFormatProvider provider) => throw NoValue();
    short IConvertible.ToInt16(IFormatProvider provider) => throw NoValue();
    int IConvertible.ToInt32(IFormatProvider provider) => throw NoValue();
    long IConvertible.ToInt64(IFormatProvider provider) => throw NoValue();
    sbyte IConvertible.ToSByte(IFormatProvider provider) => throw NoValue();
    float IConvertible.ToSingle(IFormatProvider provider) => throw NoValue();
    object IConvertible.ToType(Type conversionType, IFormatProvider provider) => throw NoValue();
    ushort IConvertible.ToUInt16(IFormatProvider provider) => throw NoValue();
    uint IConvertible.ToUInt32(IFormatProvider provider) => throw NoValue();
    ulong IConvertible.ToUInt64(IFormatProvider provider) => throw NoValue();

    /// <summary>
    /// Creates a fresh exception on each call. The throw expressions in the conversions above throw
    /// it.
    /// </summary>
    private static InvalidCastException NoValue()
    {
        return new InvalidCastException("NullConvertible has no value.");
    }
}
