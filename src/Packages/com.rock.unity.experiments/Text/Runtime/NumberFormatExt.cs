using System.Globalization;

namespace Rock.Text
{
    /// <summary>The format of one number: the defaults extended by a .NET numeric format string.</summary>
    public readonly struct NumberFormatExt
    {
        public readonly NumberFormatInfo Info;

        /// <summary>.NET numeric format string (standard or custom); empty = general.</summary>
        public readonly StringSpan Pattern;

        public NumberFormatExt(NumberFormatInfo info, StringSpan pattern)
        {
            Info = info;
            Pattern = pattern;
        }

        public bool IsGeneral => Pattern.Length == 0;
    }
}
