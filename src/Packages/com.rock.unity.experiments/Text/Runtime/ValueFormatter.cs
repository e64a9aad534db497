/*
 * Writes values into a TextBuilder under a format span. The IConvertible path switches on TypeCode
 * and calls one virtual Write method per kind, widening signed integers to long, unsigned ones to
 * ulong and float or decimal to double. Bool and numeric writers parse the format against the
 * shared static default NumberFormat and pass the result to NumberWriter. ITextFormattable values
 * format themselves, and subclasses can override any Write method.
 */
using System;
using UnityEngine;
using Rock.Text;

public class ValueFormatter : ScriptableObject, ITextFormatter<IConvertible>, ITextFormatter<ITextFormattable>
{
	private static ValueFormatter m_default;
	/// <summary>
	/// Created lazily as a ScriptableObject; Unity's overloaded == also reports a destroyed
	/// instance as null, so one is then created again.
	/// </summary>
	public static ValueFormatter Default
	{
		get
		{
			if (m_default == null)
			{
				m_default = CreateInstance<ValueFormatter>();
			}
			return m_default;
		}
	}

	/// <summary>
	/// Static, so every instance parses formats against the same default, passed by ref to
	/// ParseFormat.
	/// </summary>
	private static NumberFormat m_defaultFormat = NumberFormat.Default;

	public virtual void WriteBool(bool value, TextBuilder output, StringSpan format)
	{
		NumberFormatExt numberFormat;
		FormatParser.ParseFormat(format, ref m_defaultFormat, out numberFormat);
		NumberWriter.Append(output, value, ref numberFormat);
	}

	public virtual void WriteChar(char value, TextBuilder output, StringSpan format)
	{
		output.Append(value);
	}

	public virtual void WriteInt(long value, TextBuilder output, StringSpan format)
	{
		NumberFormatExt numberFormat;
		FormatParser.ParseFormat(format, ref m_defaultFormat, out numberFormat);
		NumberWriter.Append(output, value, ref numberFormat);
	}

	public virtual void WriteUInt(ulong value, TextBuilder output, StringSpan format)
	{
		NumberFormatExt numberFormat;
		FormatParser.ParseFormat(format, ref m_defaultFormat, out numberFormat);
		NumberWriter.Append(output, value, ref numberFormat);
	}

	public virtual void WriteFloat(double value, TextBuilder output, StringSpan format)
	{
		NumberFormatExt numberFormat;
		FormatParser.ParseFormat(format, ref m_defaultFormat, out numberFormat);
		NumberWriter.Append(output, value, ref numberFormat);
	}

	public virtual void WriteDateTime(DateTime value, TextBuilder output, StringSpan format)
	{
		output.Append("DateTime format not implemented");
	}

	public virtual void WriteString(string value, TextBuilder output, StringSpan format)
	{
		output.Append(value);
	}

	/// <summary>
	/// Writes only the runtime type name of the value, never its contents.
	/// </summary>
	public virtual void WriteUnknown<TValue>(TValue value, TextBuilder output, StringSpan format)
	{
		output.Append("Unknown value: ");
		output.Append(value.GetType().Name);
	}

	/// <summary>
	/// Each ToX call matches the value's TypeCode, so integer widening keeps the full range;
	/// decimal is cast to double and keeps only double precision. Empty, DBNull and Object codes
	/// fall through to WriteUnknown.
	/// </summary>
	void ITextFormatter<IConvertible>.Format<TValue>(TValue value, TextBuilder output, StringSpan format)
	{
		switch (value.GetTypeCode())
		{
		case TypeCode.SByte:
			WriteInt(value.ToSByte(null), output, format);
			break;
		case TypeCode.Int16:
			WriteInt(value.ToInt16(null), output, format);
			break;
		case TypeCode.Int32:
			WriteInt(value.ToInt32(null), output, format);
			break;
		case TypeCode.Int64:
			WriteInt(value.ToInt64(null), output, format);
			break;
		case TypeCode.Byte:
			WriteUInt(value.ToByte(null), output, format);
			break;
		case TypeCode.UInt16:
			WriteUInt(value.ToUInt16(null), output, format);
			break;
		case TypeCode.UInt32:
			WriteUInt(value.ToUInt32(null), output, format);
			break;
		case TypeCode.UInt64:
			WriteUInt(value.ToUInt64(null), output, format);
			break;
		case TypeCode.Single:
			WriteFloat(value.ToSingle(null), output, format);
			break;
		case TypeCode.Double:
			WriteFloat(value.ToDouble(null), output, format);
			break;
		case TypeCode.Decimal:
			WriteFloat((double)value.ToDecimal(null), output, format);
			break;
		case TypeCode.Boolean:
			WriteBool(value.ToBoolean(null), output, format);
			break;
		case TypeCode.Char:
			WriteChar(value.ToChar(null), output, format);
			break;
		case TypeCode.String:
			WriteString(value.ToString(null), output, format);
			break;
		case TypeCode.DateTime:
			WriteDateTime(value.ToDateTime(null), output, format);
			break;
		default:
			WriteUnknown(value, output, format);
			break;
		}
	}

	/// <summary>
	/// The format span is passed through unchanged and the value does all the writing.
	/// </summary>
	void ITextFormatter<ITextFormattable>.Format<TValue>(TValue value, TextBuilder output, StringSpan format)
	{
		value.Format(output, format);
	}
}
