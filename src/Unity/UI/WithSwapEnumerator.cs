/*
 * Pairs one fixed context value with every item of a wrapped enumerator, yielding (context, item)
 * tuples. MoveNext, Reset and Dispose pass straight through to the inner enumerator.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Enumerates (context, item) for each item of an enumerator.
/// </summary>
public struct WithSwapEnumerator<TEnumerator, TContext, T> : IEnumerator<(TContext, T)> where TEnumerator : IEnumerator<T>
{
    /// <summary>
    /// Not readonly: when the wrapped enumerator is a struct, MoveNext must advance this stored
    /// copy rather than a defensive temporary.
    /// </summary>
    private TEnumerator m_enumerator;
    private readonly TContext m_context;

    public WithSwapEnumerator(TEnumerator enumerator, TContext context)
    {
        m_enumerator = enumerator;
        m_context = context;
    }

    public (TContext, T) Current => (m_context, m_enumerator.Current);

    object IEnumerator.Current => Current;

    public bool MoveNext()
    {
        return m_enumerator.MoveNext();
    }

    public void Reset()
    {
        m_enumerator.Reset();
    }

    public void Dispose()
    {
        m_enumerator.Dispose();
    }
}
