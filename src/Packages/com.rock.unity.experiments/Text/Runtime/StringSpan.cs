/*
 * Names a run of characters in a string by source, start and length, so parts of a format can be
 * passed around without allocating substrings. Equality and hashing look only at the characters,
 * so spans over different strings with the same text compare equal.
 */
using System;

namespace Rock.Text
{
    /// <summary>A part of a string, compared and hashed by its content.</summary>
    public readonly struct StringSpan : IEquatable<StringSpan>
    {
        private readonly string m_source;
        private readonly int m_start;
        private readonly int m_length;

        public StringSpan(string source, int start, int length)
        {
            // The uint casts also catch negative values. With source "abc", start 2 and length 2
            // fail because 2 > 3 - 2. A null source allows only the empty span.
            if (source == null ? start != 0 || length != 0 : (uint) start > (uint) source.Length || (uint) length > (uint) (source.Length - start))
                throw new ArgumentOutOfRangeException(nameof(start));
            m_source = source;
            m_start = start;
            m_length = length;
        }

        /// <summary>Start of the span in the source string.</summary>
        public int Index => m_start;

        public int Length => m_length;

        internal ReadOnlySpan<char> Span => m_source.AsSpan(m_start, m_length);

        internal StringSpan Slice(int start, int length)
        {
            return new StringSpan(m_source, m_start + start, length);
        }

        public bool Equals(StringSpan other)
        {
            return Span.SequenceEqual(other.Span);
        }

        public bool Equals(string value, StringComparison comparison)
        {
            return Span.Equals(value.AsSpan(), comparison);
        }

        public override bool Equals(object obj)
        {
            return obj is StringSpan other && Equals(other);
        }

        public override int GetHashCode()
        {
            // Hashes the characters, which matches the ordinal Equals above.
            return string.GetHashCode(Span);
        }

        public override string ToString()
        {
            // Allocates a new string; a default span gives an empty one.
            return m_source == null ? string.Empty : m_source.Substring(m_start, m_length);
        }

        public static implicit operator StringSpan(string value)
        {
            return new StringSpan(value, 0, value?.Length ?? 0);
        }
    }
}
