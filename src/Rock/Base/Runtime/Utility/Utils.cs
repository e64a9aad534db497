/*
 * Provides a formatter that turns field names into display labels, and a cast that reinterprets
 * bits.
 */
using System.Runtime.CompilerServices;
using System.Text;

/// <summary>
/// Small general helpers.
/// </summary>
public static class Utils
{
    /// <summary>
    /// Turns a field name into an inspector label: "m_fooBar" becomes "Foo Bar".
    /// </summary>
    public static string NicifyName(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return name;
        }

        // A prefix is dropped only when at least one character follows it.
        int start = 0;
        if (name.Length > 2 && name[0] == 'm' && name[1] == '_')
        {
            start = 2;
        }
        else if (name.Length > 1 && name[0] == '_')
        {
            start = 1;
        }
        else if (name.Length > 1 && name[0] == 'k' && char.IsUpper(name[1]))
        {
            start = 1;
        }

        var builder = new StringBuilder(name.Length + 8);
        for (int i = start; i < name.Length; i++)
        {
            char c = name[i];
            if (c == '_')
            {
                // Each run of underscores becomes one space, and never a leading space.
                if (builder.Length > 0 && builder[builder.Length - 1] != ' ')
                {
                    builder.Append(' ');
                }
                continue;
            }

            // A space goes before an uppercase letter that follows a lowercase letter or a digit.
            // It also goes before the last capital of an acronym that is followed by lowercase, so
            // "HTMLParser" gives "HTML Parser". A digit after a letter also starts a word, so
            // "level2" gives "Level 2".
            if (builder.Length > 0 && builder[builder.Length - 1] != ' ')
            {
                char previous = name[i - 1];
                bool nextIsLower = i + 1 < name.Length && char.IsLower(name[i + 1]);
                bool wordStart =
                    (char.IsUpper(c) && (char.IsLower(previous) || char.IsDigit(previous) || (char.IsUpper(previous) && nextIsLower))) ||
                    (char.IsDigit(c) && char.IsLetter(previous));
                if (wordStart)
                {
                    builder.Append(' ');
                }
            }

            // Only the first written character is capitalized; later words keep their case. So
            // "m_foo_bar" gives "Foo bar".
            builder.Append(builder.Length == 0 ? char.ToUpperInvariant(c) : c);
        }
        return builder.ToString();
    }

    /// <summary>
    /// Reinterprets the bits of a value as another type of the same size.
    /// </summary>
    public static TTo Cast<TFrom, TTo>(TFrom value)
    {
        // Reads the bits of the local copy of value as TTo, with no conversion and no size check.
        return Unsafe.As<TFrom, TTo>(ref value);
    }
}
