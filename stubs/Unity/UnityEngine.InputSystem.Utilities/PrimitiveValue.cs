// Stand-in for the Input System package's PrimitiveValue: the numeric value of a parameter, convertible like a float.
using System;
using System.Globalization;

namespace UnityEngine.InputSystem.Utilities
{
    public struct PrimitiveValue : IConvertible
    {
        private readonly float m_value;

        public PrimitiveValue(float value)
        {
            m_value = value;
        }

        /// <summary>Parses a parameter value written with '.' as the decimal separator.</summary>
        public static PrimitiveValue FromString(string text) => new PrimitiveValue(float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture));

        public static implicit operator PrimitiveValue(float value) => new PrimitiveValue(value);

        public float ToSingle() => m_value;

        private IConvertible Value => m_value;

        /// <summary>
        /// Always Single in this stub, since every value is held as a float; the Input System's
        /// PrimitiveValue keeps the type it was made from, such as Boolean or Int32, and reports
        /// that.
        /// </summary>
        public TypeCode GetTypeCode() => TypeCode.Single;
        public bool ToBoolean(IFormatProvider provider) => Value.ToBoolean(provider);
        public byte ToByte(IFormatProvider provider) => Value.ToByte(provider);
        public char ToChar(IFormatProvider provider) => Value.ToChar(provider);
        public DateTime ToDateTime(IFormatProvider provider) => Value.ToDateTime(provider);
        public decimal ToDecimal(IFormatProvider provider) => Value.ToDecimal(provider);
        public double ToDouble(IFormatProvider provider) => Value.ToDouble(provider);
        public short ToInt16(IFormatProvider provider) => Value.ToInt16(provider);
        public int ToInt32(IFormatProvider provider) => Value.ToInt32(provider);
        public long ToInt64(IFormatProvider provider) => Value.ToInt64(provider);
        public sbyte ToSByte(IFormatProvider provider) => Value.ToSByte(provider);
        public float ToSingle(IFormatProvider provider) => m_value;
        public string ToString(IFormatProvider provider) => Value.ToString(provider);
        public object ToType(Type conversionType, IFormatProvider provider) => Value.ToType(conversionType, provider);
        public ushort ToUInt16(IFormatProvider provider) => Value.ToUInt16(provider);
        public uint ToUInt32(IFormatProvider provider) => Value.ToUInt32(provider);
        public ulong ToUInt64(IFormatProvider provider) => Value.ToUInt64(provider);
    }
}
