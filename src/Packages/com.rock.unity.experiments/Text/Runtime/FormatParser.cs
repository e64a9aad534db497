using System.Globalization;

namespace Rock.Text
{
    /// <summary>Reads format specs and argument names.</summary>
    public static class FormatParser
    {
        /// <summary>Combines the defaults with a .NET numeric format spec (surrounding spaces ignored; empty = general).</summary>
        public static void ParseFormat(StringSpan format, ref NumberFormat defaults, out NumberFormatExt result)
        {
            var text = format.Span;
            int start = 0;
            int end = text.Length;
            while (start < end && text[start] == ' ')
                start++;
            while (end > start && text[end - 1] == ' ')
                end--;
            result = new NumberFormatExt(defaults.Info ?? NumberFormatInfo.InvariantInfo, format.Slice(start, end - start));
        }

        /// <summary>Parses decimal digits only (no sign, no spaces).</summary>
        public static bool TryParseUInt(StringSpan text, out uint value)
        {
            return uint.TryParse(text.Span, NumberStyles.None, CultureInfo.InvariantCulture, out value);
        }
    }
}
