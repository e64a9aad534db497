using System;
using System.Collections.Generic;

/// <summary>
/// Pushes a context value for the lifetime of the token; Current is the innermost value.
/// </summary>
public readonly struct ContextToken<T> : IDisposable
{
    private static readonly List<T> s_stack = new List<T>();

    /// <summary>
    /// The most recently pushed value, default when none.
    /// </summary>
    public static T Current => s_stack.Count > 0 ? s_stack[s_stack.Count - 1] : default(T);

    private readonly int m_depth;

    public ContextToken(ref T value)
    {
        s_stack.Add(value);
        m_depth = s_stack.Count;
    }

    /// <summary>
    /// Pops this token's value (and any still pushed above it).
    /// </summary>
    public void Dispose()
    {
        if (m_depth > 0 && s_stack.Count >= m_depth)
        {
            s_stack.RemoveRange(m_depth - 1, s_stack.Count - m_depth + 1);
        }
    }
}
