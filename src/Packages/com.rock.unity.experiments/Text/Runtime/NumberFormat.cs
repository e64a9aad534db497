using System.Globalization;

namespace Rock.Text
{
    /// <summary>Number format defaults: the symbols and separators numbers are written with.</summary>
    public readonly struct NumberFormat
    {
        /// <summary>Invariant culture symbols.</summary>
        public static readonly NumberFormat Default = new NumberFormat(NumberFormatInfo.InvariantInfo);

        public readonly NumberFormatInfo Info;

        public NumberFormat(NumberFormatInfo info)
        {
            Info = info;
        }
    }
}
