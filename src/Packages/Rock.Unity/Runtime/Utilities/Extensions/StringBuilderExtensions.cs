/*
 * Formats values into a StringBuilder without calling string.Format. Each ConcatFormat overload
 * hands its arguments to FormatCore, which calls NextItem to copy literal text and parse each
 * "{index,alignment:spec}" item. It then appends the chosen argument with AppendArgument and pads
 * it with Align. AppendArgument switches on the argument's type code, converts it to the exact
 * primitive and writes it through AppendFormatted into a stack buffer. ConcatValue handles one
 * value on its own path, picking a decimal pattern from a table built once. Malformed formats
 * throw FormatException naming the item's position.
 */
using System;
using System.Globalization;
using System.Text;

/// <summary>
///     string.Format-style writing into a StringBuilder: "{0}", "{0:0.00}", "{0,5}", "{{" and "}}", invariant culture.
///     Arguments are read by their type code, numbers never through IConvertible.ToString.
/// </summary>
public static class StringBuilderExtensions
{
    /// <summary>
    /// Highest decimal count ConcatValue honours; the pattern table has MaxDecimalPlaces + 1
    /// entries, index 0 through 15.
    /// </summary>
    private const int MaxDecimalPlaces = 15;

    /// <summary>
    /// Every conversion and format uses this culture, so output does not follow the thread's
    /// culture: 1.5 is written "1.5", never "1,5".
    /// </summary>
    private static readonly CultureInfo s_invariant = CultureInfo.InvariantCulture;
    /// <summary>
    /// Index n holds the pattern for n decimals; the static initializer fills it before the type is
    /// first used.
    /// </summary>
    private static readonly string[] s_decimalFormats = CreateDecimalFormats();

    public static StringBuilder ConcatFormat<T1>(this StringBuilder stringBuilder, string formatString, T1 arg1, SimpleNumberFormat? numberFormat = null)
        where T1 : IConvertible
    {
        // Unused argument slots hold NullConvertible.Instance. FormatCore throws for any index at
        // or above count before it reads a slot, so these fillers are never formatted.
        return FormatCore(stringBuilder, formatString, 1, arg1, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance);
    }

    public static StringBuilder ConcatFormat<T1, T2>(this StringBuilder stringBuilder, string formatString, T1 arg1, T2 arg2, SimpleNumberFormat? numberFormat = null)
        where T1 : IConvertible where T2 : IConvertible
    {
        return FormatCore(stringBuilder, formatString, 2, arg1, arg2, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance);
    }

    public static StringBuilder ConcatFormat<T1, T2, T3>(this StringBuilder stringBuilder, string formatString, T1 arg1, T2 arg2, T3 arg3, SimpleNumberFormat? numberFormat = null)
        where T1 : IConvertible where T2 : IConvertible where T3 : IConvertible
    {
        return FormatCore(stringBuilder, formatString, 3, arg1, arg2, arg3, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance);
    }

    public static StringBuilder ConcatFormat<T1, T2, T3, T4>(this StringBuilder stringBuilder, string formatString, T1 arg1, T2 arg2, T3 arg3, T4 arg4, SimpleNumberFormat? numberFormat = null)
        where T1 : IConvertible where T2 : IConvertible where T3 : IConvertible where T4 : IConvertible
    {
        return FormatCore(stringBuilder, formatString, 4, arg1, arg2, arg3, arg4, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance);
    }

    public static StringBuilder ConcatFormat<T1, T2, T3, T4, T5>(this StringBuilder stringBuilder, string formatString, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, SimpleNumberFormat? numberFormat = null)
        where T1 : IConvertible where T2 : IConvertible where T3 : IConvertible where T4 : IConvertible where T5 : IConvertible
    {
        return FormatCore(stringBuilder, formatString, 5, arg1, arg2, arg3, arg4, arg5, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance);
    }

    public static StringBuilder ConcatFormat<T1, T2, T3, T4, T5, T6>(this StringBuilder stringBuilder, string formatString, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6, SimpleNumberFormat? numberFormat = null)
        where T1 : IConvertible where T2 : IConvertible where T3 : IConvertible where T4 : IConvertible where T5 : IConvertible where T6 : IConvertible
    {
        return FormatCore(stringBuilder, formatString, 6, arg1, arg2, arg3, arg4, arg5, arg6, NullConvertible.Instance, NullConvertible.Instance);
    }

    public static StringBuilder ConcatFormat<T1, T2, T3, T4, T5, T6, T7>(this StringBuilder stringBuilder, string formatString, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6, T7 arg7, SimpleNumberFormat? numberFormat = null)
        where T1 : IConvertible where T2 : IConvertible where T3 : IConvertible where T4 : IConvertible where T5 : IConvertible where T6 : IConvertible where T7 : IConvertible
    {
        return FormatCore(stringBuilder, formatString, 7, arg1, arg2, arg3, arg4, arg5, arg6, arg7, NullConvertible.Instance);
    }

    public static StringBuilder ConcatFormat<T1, T2, T3, T4, T5, T6, T7, T8>(this StringBuilder stringBuilder, string formatString, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6, T7 arg7, T8 arg8, SimpleNumberFormat? numberFormat = null)
        where T1 : IConvertible where T2 : IConvertible where T3 : IConvertible where T4 : IConvertible where T5 : IConvertible where T6 : IConvertible where T7 : IConvertible where T8 : IConvertible
    {
        // With eight arguments every slot is real, and index 7 reaches arg8 through FormatCore's
        // default case.
        return FormatCore(stringBuilder, formatString, 8, arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8);
    }

    /// <summary>
    /// The single-value overloads take the format as a span and pass a concrete primitive, so
    /// FormatCore is instantiated with that primitive as T1.
    /// </summary>
    public static StringBuilder ConcatFormat(this StringBuilder stringBuilder, ReadOnlySpan<char> formatString, bool value)
    {
        return FormatCore(stringBuilder, formatString, 1, value, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance);
    }

    public static StringBuilder ConcatFormat(this StringBuilder stringBuilder, ReadOnlySpan<char> formatString, char value)
    {
        return FormatCore(stringBuilder, formatString, 1, value, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance);
    }

    public static StringBuilder ConcatFormat(this StringBuilder stringBuilder, ReadOnlySpan<char> formatString, sbyte value)
    {
        return FormatCore(stringBuilder, formatString, 1, value, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance);
    }

    public static StringBuilder ConcatFormat(this StringBuilder stringBuilder, ReadOnlySpan<char> formatString, byte value)
    {
        return FormatCore(stringBuilder, formatString, 1, value, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance);
    }

    public static StringBuilder ConcatFormat(this StringBuilder stringBuilder, ReadOnlySpan<char> formatString, short value)
    {
        return FormatCore(stringBuilder, formatString, 1, value, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance);
    }

    public static StringBuilder ConcatFormat(this StringBuilder stringBuilder, ReadOnlySpan<char> formatString, ushort value)
    {
        return FormatCore(stringBuilder, formatString, 1, value, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance);
    }

    public static StringBuilder ConcatFormat(this StringBuilder stringBuilder, ReadOnlySpan<char> formatString, int value)
    {
        return FormatCore(stringBuilder, formatString, 1, value, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance);
    }

    public static StringBuilder ConcatFormat(this StringBuilder stringBuilder, ReadOnlySpan<char> formatString, uint value)
    {
        return FormatCore(stringBuilder, formatString, 1, value, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance);
    }

    public static StringBuilder ConcatFormat(this StringBuilder stringBuilder, ReadOnlySpan<char> formatString, long value)
    {
        return FormatCore(stringBuilder, formatString, 1, value, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance);
    }

    public static StringBuilder ConcatFormat(this StringBuilder stringBuilder, ReadOnlySpan<char> formatString, ulong value)
    {
        return FormatCore(stringBuilder, formatString, 1, value, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance);
    }

    public static StringBuilder ConcatFormat(this StringBuilder stringBuilder, ReadOnlySpan<char> formatString, float value)
    {
        return FormatCore(stringBuilder, formatString, 1, value, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance);
    }

    public static StringBuilder ConcatFormat(this StringBuilder stringBuilder, ReadOnlySpan<char> formatString, double value)
    {
        return FormatCore(stringBuilder, formatString, 1, value, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance);
    }

    /// <summary>
    /// A string has type code String, so AppendArgument writes it whole and ignores any spec. A
    /// null string writes nothing, but alignment padding still applies.
    /// </summary>
    public static StringBuilder ConcatFormat(this StringBuilder stringBuilder, ReadOnlySpan<char> formatString, string value)
    {
        return FormatCore(stringBuilder, formatString, 1, value, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance, NullConvertible.Instance);
    }

    /// <summary>Writes the format with the builder's content as argument {0}.</summary>
    public static StringBuilder ConcatFormat(this StringBuilder stringBuilder, string formatString, SubformatStringBuilder value)
    {
        int position = 0;
        // The spec is discarded, so "{0:X}" writes the builder's text unchanged; only the
        // alignment takes effect.
        while (NextItem(stringBuilder, formatString, ref position, out int index, out int alignment, out _, out _))
        {
            // Only {0} is valid here; {1} or higher throws, reporting one argument.
            if (index != 0)
                throw BadIndex(index, 1);
            // start marks where this item's text begins, so Align measures and pads only that
            // text.
            int start = stringBuilder.Length;
            // A null Builder leaves the item empty, though alignment can still add spaces.
            if (value.Builder != null)
                stringBuilder.Append(value.Builder);
            Align(stringBuilder, start, alignment);
        }

        return stringBuilder;
    }

    /// <summary>Writes one value; floating point values get at most args.DecimalPlaces decimals, without trailing zeros.</summary>
    public static StringBuilder ConcatValue<T>(this StringBuilder stringBuilder, T value, FormatArgs args) where T : IConvertible
    {
        // Only a null reference-type value can pass this check, and it writes nothing.
        if (value == null)
            return stringBuilder;

        // Clamping keeps the lookup in range: DecimalPlaces -3 uses "0" and 20 uses the 15-place
        // pattern. With 2 the pattern is "0.##", so 3.14159 becomes "3.14", 2.5 stays "2.5" and
        // 2.0 becomes "2".
        string format = s_decimalFormats[Math.Clamp(args.DecimalPlaces, 0, MaxDecimalPlaces)];
        switch (value.GetTypeCode())
        {
            case TypeCode.Single:
                AppendFormatted(stringBuilder, value.ToSingle(s_invariant), format);
                break;
            case TypeCode.Double:
                AppendFormatted(stringBuilder, value.ToDouble(s_invariant), format);
                break;
            case TypeCode.Decimal:
                AppendFormatted(stringBuilder, value.ToDecimal(s_invariant), format);
                break;
            default:
                // Integers, booleans, chars, strings and other types go through AppendArgument
                // with an empty spec, so DecimalPlaces has no effect on them.
                AppendArgument(stringBuilder, value, default);
                break;
        }

        return stringBuilder;
    }

    public static StringBuilder AppendStringBuilder(this StringBuilder stringBuilder, StringBuilder value)
    {
        // A null value appends nothing, and the builder is still returned so calls can chain.
        if (value != null)
            stringBuilder.Append(value);
        return stringBuilder;
    }

    /// <summary>Compares the content with a string (null counts as empty): ordinal when exact, else ignoring case.</summary>
    public static bool EqualsString(this StringBuilder stringBuilder, string value, bool exact)
    {
        ReadOnlySpan<char> text = value.AsSpan();
        // Different lengths can never match, and the equal length keeps every slice in the loop
        // below in range.
        if (stringBuilder.Length != text.Length)
            return false;
        if (exact)
            return stringBuilder.Equals(text);

        int offset = 0;
        // Walks the builder's chunks in order, with offset tracking where each chunk starts in
        // value. For example, chunks "Ab" and "cD" are compared with "ab" at 0 and "cd" at 2.
        foreach (ReadOnlyMemory<char> chunk in stringBuilder.GetChunks())
        {
            if (!chunk.Span.Equals(text.Slice(offset, chunk.Length), StringComparison.OrdinalIgnoreCase))
                return false;
            offset += chunk.Length;
        }

        return true;
    }

    /// <summary>
    /// count is the number of real arguments. Items are handled left to right and written as they
    /// go, so when a later item throws, the earlier literal text and arguments are already in the
    /// builder.
    /// </summary>
    private static StringBuilder FormatCore<T1, T2, T3, T4, T5, T6, T7, T8>(StringBuilder stringBuilder, ReadOnlySpan<char> format, int count,
        T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6, T7 arg7, T8 arg8)
        where T1 : IConvertible where T2 : IConvertible where T3 : IConvertible where T4 : IConvertible
        where T5 : IConvertible where T6 : IConvertible where T7 : IConvertible where T8 : IConvertible
    {
        int position = 0;
        while (NextItem(stringBuilder, format, ref position, out int index, out int alignment, out int specStart, out int specLength))
        {
            // For example, "{2}" with two arguments throws here.
            if (index >= count)
                throw BadIndex(index, count);

            // The spec is empty when the item has no ':' part, which gives each type its general
            // format.
            ReadOnlySpan<char> spec = format.Slice(specStart, specLength);
            int start = stringBuilder.Length;
            switch (index)
            {
                case 0: AppendArgument(stringBuilder, arg1, spec); break;
                case 1: AppendArgument(stringBuilder, arg2, spec); break;
                case 2: AppendArgument(stringBuilder, arg3, spec); break;
                case 3: AppendArgument(stringBuilder, arg4, spec); break;
                case 4: AppendArgument(stringBuilder, arg5, spec); break;
                case 5: AppendArgument(stringBuilder, arg6, spec); break;
                case 6: AppendArgument(stringBuilder, arg7, spec); break;
                // Covers index 7, the last possible value because index < count and count is at
                // most 8.
                default: AppendArgument(stringBuilder, arg8, spec); break;
            }

            // Pads the item just written to its alignment width.
            Align(stringBuilder, start, alignment);
        }

        return stringBuilder;
    }

    /// <summary>Copies literal text up to the next format item and reads it; false at the end of the format.</summary>
    private static bool NextItem(StringBuilder output, ReadOnlySpan<char> format, ref int position,
        out int index, out int alignment, out int specStart, out int specLength)
    {
        while (position < format.Length)
        {
            char c = format[position];
            if (c == '{' || c == '}')
            {
                // Doubled braces are escapes: "{{" and "}}" each write one brace and skip both
                // characters.
                if (position + 1 < format.Length && format[position + 1] == c)
                {
                    output.Append(c);
                    position += 2;
                    continue;
                }

                // A lone '}' outside an item is an error; a '}' that closes an item is consumed
                // below and never reaches this check.
                if (c == '}')
                    throw new FormatException("Unmatched '}' at " + position + ".");

                int i = position + 1;
                // The index must follow '{' directly, so "{ 0}" throws, while spaces after it, as
                // in "{0 ,5}", are skipped. A negative index such as "{-1}" is read but rejected.
                if (!ReadInt(format, ref i, out index) || index < 0)
                    throw new FormatException("Missing argument index at " + position + ".");
                SkipSpaces(format, ref i);

                alignment = 0;
                // The alignment is optional: "{0,-5}" gives -5, and "{0,}" throws because no
                // number follows the comma.
                if (i < format.Length && format[i] == ',')
                {
                    i++;
                    SkipSpaces(format, ref i);
                    if (!ReadInt(format, ref i, out alignment))
                        throw new FormatException("Missing alignment at " + position + ".");
                    SkipSpaces(format, ref i);
                }

                specStart = i;
                // Without ':' the spec is empty and the item must close at once. With ':' the spec
                // runs to the next '}', so "{0:0.00}" gives the spec "0.00". Any '{' inside the
                // spec throws, so the spec cannot contain braces, escaped or not.
                if (i < format.Length && format[i] == ':')
                {
                    specStart = ++i;
                    while (i < format.Length && format[i] != '}')
                    {
                        if (format[i] == '{')
                            throw new FormatException("Unexpected '{' in the format item at " + position + ".");
                        i++;
                    }
                }

                // Reached when the format ends inside an item, or when other text follows the
                // index or alignment, as in "{0x}".
                if (i >= format.Length || format[i] != '}')
                    throw new FormatException("Unclosed format item at " + position + ".");

                specLength = i - specStart;
                // Moves past '}' so the next call resumes at the following literal text.
                position = i + 1;
                return true;
            }

            int literalStart = position;
            // Copies the whole run of literal text up to the next brace in a single Append.
            while (position < format.Length && format[position] != '{' && format[position] != '}')
                position++;
            output.Append(format.Slice(literalStart, position - literalStart));
        }

        // The out values are zeroed only to satisfy definite assignment; false tells the caller
        // the format is used up.
        index = 0;
        alignment = 0;
        specStart = 0;
        specLength = 0;
        return false;
    }

    private static bool ReadInt(ReadOnlySpan<char> text, ref int i, out int value)
    {
        bool negative = i < text.Length && text[i] == '-';
        if (negative)
            i++;

        int start = i;
        value = 0;
        // Stops adding digits once value reaches 1,000,000, so it cannot overflow, but the rest of
        // the digits stay unread. In "{12345678}" the index becomes 1234567 and the unread '8'
        // makes NextItem throw "Unclosed format item".
        while (i < text.Length && text[i] >= '0' && text[i] <= '9' && value < 1000000)
        {
            value = value * 10 + (text[i] - '0');
            i++;
        }

        if (negative)
            value = -value;
        // True only if at least one digit was read; a bare '-' returns false with i already past
        // it.
        return i > start;
    }

    private static void SkipSpaces(ReadOnlySpan<char> text, ref int i)
    {
        // Only the space character is skipped, not tabs.
        while (i < text.Length && text[i] == ' ')
            i++;
    }

    private static void Align(StringBuilder output, int start, int alignment)
    {
        // The padding is the width minus the item's length. An item as long as the width or longer
        // is left as is, never cut.
        int padding = Math.Abs(alignment) - (output.Length - start);
        if (padding <= 0)
            return;
        // A positive width pads on the left and a negative one on the right: 42 in "{0,5}" gives "
        // 42", and in "{0,-5}" it gives "42   ".
        if (alignment > 0)
            output.Insert(start, " ", padding);
        else
            output.Append(' ', padding);
    }

    private static void AppendArgument<T>(StringBuilder output, T value, ReadOnlySpan<char> spec) where T : IConvertible
    {
        // A null reference argument writes nothing, though the caller still applies alignment.
        if (value == null)
            return;

        // Each case converts through IConvertible to the exact primitive, so the value is
        // formatted by that type's own TryFormat with the item's spec.
        switch (value.GetTypeCode())
        {
            case TypeCode.Empty:
            case TypeCode.DBNull:
                break;
            case TypeCode.Boolean:
                // Writes "True" or "False" and ignores the spec.
                output.Append(value.ToBoolean(s_invariant) ? bool.TrueString : bool.FalseString);
                break;
            case TypeCode.Char:
                // A char is written as is, ignoring the spec.
                output.Append(value.ToChar(s_invariant));
                break;
            case TypeCode.SByte:
                AppendFormatted(output, value.ToSByte(s_invariant), spec);
                break;
            case TypeCode.Byte:
                AppendFormatted(output, value.ToByte(s_invariant), spec);
                break;
            case TypeCode.Int16:
                AppendFormatted(output, value.ToInt16(s_invariant), spec);
                break;
            case TypeCode.UInt16:
                AppendFormatted(output, value.ToUInt16(s_invariant), spec);
                break;
            case TypeCode.Int32:
                AppendFormatted(output, value.ToInt32(s_invariant), spec);
                break;
            case TypeCode.UInt32:
                AppendFormatted(output, value.ToUInt32(s_invariant), spec);
                break;
            case TypeCode.Int64:
                AppendFormatted(output, value.ToInt64(s_invariant), spec);
                break;
            case TypeCode.UInt64:
                AppendFormatted(output, value.ToUInt64(s_invariant), spec);
                break;
            case TypeCode.Single:
                AppendFormatted(output, value.ToSingle(s_invariant), spec);
                break;
            case TypeCode.Double:
                AppendFormatted(output, value.ToDouble(s_invariant), spec);
                break;
            case TypeCode.Decimal:
                AppendFormatted(output, value.ToDecimal(s_invariant), spec);
                break;
            case TypeCode.DateTime:
                AppendFormatted(output, value.ToDateTime(s_invariant), spec);
                break;
            default:
                // Types without a case, such as String and Object, fall back to
                // IConvertible.ToString with the invariant culture and ignore the spec.
                output.Append(value.ToString(s_invariant));
                break;
        }
    }

    private static void AppendFormatted<T>(StringBuilder output, T value, ReadOnlySpan<char> spec) where T : ISpanFormattable
    {
        // 64 characters on the stack cover ordinary numbers. When TryFormat reports the buffer too
        // small, for example with a long custom spec, the value is formatted into a new string
        // instead.
        Span<char> buffer = stackalloc char[64];
        if (value.TryFormat(buffer, out int written, spec, s_invariant))
            output.Append(buffer.Slice(0, written));
        else
            output.Append(value.ToString(spec.ToString(), s_invariant));
    }

    private static FormatException BadIndex(int index, int count)
    {
        // For example, "{3}" with two arguments gives "Format item {3} is out of range: 2
        // argument(s).".
        return new FormatException("Format item {" + index + "} is out of range: " + count + " argument(s).");
    }

    private static string[] CreateDecimalFormats()
    {
        // formats[1] is "0.#" and formats[3] is "0.###". A '#' place shows a digit only when it is
        // significant, so trailing zeros drop and the decimal point disappears for whole values.
        var formats = new string[MaxDecimalPlaces + 1];
        formats[0] = "0";
        for (int i = 1; i <= MaxDecimalPlaces; i++)
            formats[i] = "0." + new string('#', i);
        return formats;
    }
}
