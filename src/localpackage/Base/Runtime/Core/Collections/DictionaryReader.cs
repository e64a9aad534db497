/*
 * Wraps a dictionary for lookups only. The implicit conversion lets a Dictionary be passed where a
 * reader is expected. The reader shares the dictionary rather than copying it.
 */
using System.Collections.Generic;

/// <summary>
/// Read-only view of a dictionary.
/// </summary>
public readonly struct DictionaryReader<TKey, TValue>
{
    private readonly Dictionary<TKey, TValue> m_dictionary;

    public DictionaryReader(Dictionary<TKey, TValue> dictionary)
    {
        m_dictionary = dictionary;
    }

    public bool TryGetValue(TKey key, out TValue value)
    {
        return m_dictionary.TryGetValue(key, out value);
    }

    public static implicit operator DictionaryReader<TKey, TValue>(Dictionary<TKey, TValue> dictionary)
    {
        return new DictionaryReader<TKey, TValue>(dictionary);
    }
}
