using System;
using System.Globalization;

namespace Rock.Text
{
    /// <summary>Writes numbers into a <see cref="TextBuilder" /> with .NET numeric formatting.</summary>
    public static class NumberWriter
    {
        /// <summary>"True"/"False" for the general format, else 1/0 in the given numeric format.</summary>
        public static void Append(TextBuilder output, bool value, ref NumberFormatExt format)
        {
            if (format.IsGeneral)
                output.Append(value ? bool.TrueString : bool.FalseString);
            else
                Write(output, value ? 1L : 0L, ref format);
        }

        public static void Append(TextBuilder output, long value, ref NumberFormatExt format)
        {
            Write(output, value, ref format);
        }

        public static void Append(TextBuilder output, ulong value, ref NumberFormatExt format)
        {
            Write(output, value, ref format);
        }

        /// <summary>In the general format a value that is exactly a float is written as the shortest float text (0.1f gives "0.1").</summary>
        public static void Append(TextBuilder output, double value, ref NumberFormatExt format)
        {
            float single = (float) value;
            if (format.IsGeneral && single == value)
                Write(output, single, ref format);
            else
                Write(output, value, ref format);
        }

        private static void Write<T>(TextBuilder output, T value, ref NumberFormatExt format) where T : ISpanFormattable
        {
            IFormatProvider provider = format.Info ?? NumberFormatInfo.InvariantInfo;
            ReadOnlySpan<char> pattern = format.Pattern.Span;
            Span<char> buffer = stackalloc char[64];
            if (value.TryFormat(buffer, out int written, pattern, provider))
                output.Append(buffer.Slice(0, written));
            else
                output.Append(value.ToString(pattern.ToString(), provider));
        }
    }
}
