/*
 * Wraps a StringBuilder and adds named-argument formatting. AppendFormat scans the format once and
 * copies literal runs as they are. For each placeholder it passes the name and spec, as
 * StringSpans over the format string, to an IArgumentProvider. The provider writes the value back
 * into this same builder, so the output keeps the order of the format.
 */
using System;
using System.Text;

namespace Rock.Text
{
    /// <summary>A growing text buffer with named-argument formatting.</summary>
    public sealed class TextBuilder
    {
        private readonly StringBuilder m_builder;

        public TextBuilder(int capacity)
        {
            m_builder = new StringBuilder(capacity);
        }

        /// <summary>The text written so far.</summary>
        public string Value => m_builder.ToString();

        public void Clear()
        {
            m_builder.Clear();
        }

        public void Append(char value)
        {
            m_builder.Append(value);
        }

        public void Append(string value)
        {
            m_builder.Append(value);
        }

        internal void Append(ReadOnlySpan<char> value)
        {
            m_builder.Append(value);
        }

        /// <summary>
        ///     Copies the literal text of the format and calls provider.WriteArgument(name, this, spec) for each
        ///     "{name}" or "{name:spec}"; "{{" and "}}" write single braces.
        /// </summary>
        public void AppendFormat(string format, IArgumentProvider provider)
        {
            if (format == null)
                return;

            int position = 0;
            while (position < format.Length)
            {
                char c = format[position];
                if (c == '{' || c == '}')
                {
                    // A doubled brace is an escape: "{{" or "}}" writes one brace and skips both
                    // characters.
                    if (position + 1 < format.Length && format[position + 1] == c)
                    {
                        m_builder.Append(c);
                        position += 2;
                        continue;
                    }

                    if (c == '}')
                        throw new FormatException("Unmatched '}' at " + position + ".");

                    // The first '}' after the '{' closes the placeholder, so a spec cannot contain
                    // '}'.
                    int close = format.IndexOf('}', position + 1);
                    if (close < 0)
                        throw new FormatException("Unclosed argument at " + position + ".");

                    int nameStart = position + 1;
                    // Only the first ':' inside the braces splits name from spec. For "{n:N2}" at
                    // position 0, close is 5, the name is "n" and the spec is "N2". "{n}" gives an
                    // empty spec that starts at close.
                    int separator = format.IndexOf(':', nameStart, close - nameStart);
                    int nameEnd = separator < 0 ? close : separator;
                    int specStart = separator < 0 ? close : separator + 1;
                    var name = new StringSpan(format, nameStart, nameEnd - nameStart);
                    var spec = new StringSpan(format, specStart, close - specStart);
                    provider.WriteArgument(name, this, spec);
                    position = close + 1;
                    continue;
                }

                int literalStart = position;
                // A literal run ends at the next brace and is copied in one Append.
                while (position < format.Length && format[position] != '{' && format[position] != '}')
                    position++;
                m_builder.Append(format, literalStart, position - literalStart);
            }
        }
    }
}
