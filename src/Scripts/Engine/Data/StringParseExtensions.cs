public static class StringParseExtensions
{
    /// <summary>
    /// Parses the decimal digits from startIndex up to the first character that is not a digit.
    /// </summary>
    public static int FastParseInt(this string s, int startIndex)
    {
        int result = 0;
        for (int i = startIndex; i < s.Length && s[i] >= '0' && s[i] <= '9'; i++)
            result = result * 10 + (s[i] - '0');

        return result;
    }
}
