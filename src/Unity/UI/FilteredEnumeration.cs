/*
 * Wraps an enumerator and passes on only the items the predicate accepts, testing each item once
 * as MoveNext reaches it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Enumerates the items of an enumerator for which the predicate returns true.
/// </summary>
public struct FilteredEnumeration<TEnumerator, T> : IEnumerator<T> where TEnumerator : IEnumerator<T>
{
    /// <summary>
    /// This field is not readonly because, for a struct enumerator, calls on a readonly field would
    /// run on a copy and leave this field unmoved.
    /// </summary>
    private TEnumerator m_enumerator;
    private readonly Func<T, bool> m_predicate;

    public FilteredEnumeration(TEnumerator enumerator, Func<T, bool> predicate)
    {
        m_enumerator = enumerator;
        m_predicate = predicate;
    }

    public T Current => m_enumerator.Current;

    object IEnumerator.Current => Current;

    public bool MoveNext()
    {
        // Skips rejected items and returns false once the inner enumerator is exhausted.
        while (m_enumerator.MoveNext())
        {
            if (m_predicate(m_enumerator.Current))
            {
                return true;
            }
        }
        return false;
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
