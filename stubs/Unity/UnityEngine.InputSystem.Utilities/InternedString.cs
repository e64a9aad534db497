// Stand-in for the Input System package's InternedString: a name compared without regard to case.
using System;

namespace UnityEngine.InputSystem.Utilities
{
    public struct InternedString
    {
        private readonly string m_value;

        public InternedString(string text)
        {
            m_value = text;
        }

        /// <summary>Equal to another InternedString or a string of the same text, ignoring case.</summary>
        public override bool Equals(object obj)
        {
            string other = obj is InternedString interned ? interned.m_value : obj as string;
            return string.Equals(m_value, other, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(m_value ?? string.Empty);
    }
}
