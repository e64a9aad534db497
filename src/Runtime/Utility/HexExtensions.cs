/// <summary>
/// Hexadecimal digit parsing.
/// </summary>
public static class HexExtensions
{
    /// <summary>
    /// Parses one hex digit (0-9, a-f, A-F); false and 0 otherwise.
    /// </summary>
    public static bool TryParseHexDigit(this char c, out byte digit)
    {
        int value = c.HexToNumber();
        if (value < 0)
        {
            digit = 0;
            return false;
        }
        digit = (byte)value;
        return true;
    }

    /// <summary>
    /// The value of a hex digit (0-9, a-f, A-F), -1 for any other character.
    /// </summary>
    public static int HexToNumber(this char c)
    {
        if (c >= '0' && c <= '9')
        {
            return c - '0';
        }
        if (c >= 'a' && c <= 'f')
        {
            return c - 'a' + 10;
        }
        if (c >= 'A' && c <= 'F')
        {
            return c - 'A' + 10;
        }
        return -1;
    }
}
