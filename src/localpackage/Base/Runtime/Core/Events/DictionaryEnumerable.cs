/*
 * Lets foreach run over a list of key/value pairs in which keys may repeat. The public
 * GetEnumerator returns List's struct enumerator so foreach avoids boxing, and both interface
 * versions hand out the same enumerator boxed.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Enumerable over a list of key/value pairs (keys may repeat).
/// </summary>
public class DictionaryEnumerable<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
{
    private readonly List<KeyValuePair<TKey, TValue>> m_items;

    public DictionaryEnumerable(List<KeyValuePair<TKey, TValue>> items)
    {
        // Keeps the caller's list itself, not a copy, so later changes to it show up here, and
        // changing it during a foreach makes the enumerator throw.
        m_items = items;
    }

    public List<KeyValuePair<TKey, TValue>>.Enumerator GetEnumerator()
    {
        return m_items.GetEnumerator();
    }

    IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator()
    {
        return m_items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return m_items.GetEnumerator();
    }
}
