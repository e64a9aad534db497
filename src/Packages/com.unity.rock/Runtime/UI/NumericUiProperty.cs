/*
 * Exposes a NumericValue-backed UI property through IConvertible, so code that converts through
 * that interface can read the stored value as any primitive type. Each conversion reads one
 * accessor of Value and casts it where needed. DateTime, ToType and string formatting throw
 * NotSupportedException.
 */
using System;

/// <summary>
///     Base class for ui properties that receive and/or emit boolean/numeric values in type independent format.
///     Auto conversion of value types using
///     <see cref="IConvertible" />
///     interface.
/// </summary>
[PropertyBinderNumeric]
public abstract class NumericUiProperty : UiProperty<NumericValue>, IConvertible
{
    protected sealed override bool Equals(ref NumericValue value, ref NumericValue otherValue)
    {
        // Values of different stored types never count as equal, so an int 1 and a float 1 are
        // treated as a change.
        return value.Type == otherValue.Type && value.Equals(otherValue);
    }

    #region IConvertible

    public virtual TypeCode GetTypeCode()
    {
        return Value.GetTypeCode();
    }

    bool IConvertible.ToBoolean(IFormatProvider provider)
    {
        return Value.AsBool;
    }

    byte IConvertible.ToByte(IFormatProvider provider)
    {
        // Narrowing is unchecked by default, so an AsUInt of 300 becomes 44 as a byte; ToUInt16,
        // ToInt16 and ToSByte truncate the same way.
        return (byte) Value.AsUInt;
    }

    char IConvertible.ToChar(IFormatProvider provider)
    {
        return Value.AsChar;
    }

    DateTime IConvertible.ToDateTime(IFormatProvider provider)
    {
        throw new NotSupportedException();
    }

    decimal IConvertible.ToDecimal(IFormatProvider provider)
    {
        // The conversion goes through double, so the decimal carries only double precision.
        return (decimal) Value.AsDouble;
    }

    double IConvertible.ToDouble(IFormatProvider provider)
    {
        return Value.AsDouble;
    }

    short IConvertible.ToInt16(IFormatProvider provider)
    {
        return (short) Value.AsInt;
    }

    int IConvertible.ToInt32(IFormatProvider provider)
    {
        return Value.AsInt;
    }

    long IConvertible.ToInt64(IFormatProvider provider)
    {
        return Value.AsInt64;
    }

    sbyte IConvertible.ToSByte(IFormatProvider provider)
    {
        return (sbyte) Value.AsInt;
    }

    float IConvertible.ToSingle(IFormatProvider provider)
    {
        return Value.AsFloat;
    }

    object IConvertible.ToType(Type conversionType, IFormatProvider provider)
    {
        throw new NotSupportedException();
    }

    ushort IConvertible.ToUInt16(IFormatProvider provider)
    {
        return (ushort) Value.AsUInt;
    }

    uint IConvertible.ToUInt32(IFormatProvider provider)
    {
        return Value.AsUInt;
    }

    ulong IConvertible.ToUInt64(IFormatProvider provider)
    {
        return Value.AsUInt64;
    }

    public virtual string ToString(IFormatProvider provider)
    {
        throw new NotSupportedException();
    }

    #endregion
}
