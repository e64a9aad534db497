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

    public int Count => m_dictionary.Count;

    public TValue this[TKey key] => m_dictionary[key];

    public bool ContainsKey(TKey key)
    {
        return m_dictionary.ContainsKey(key);
    }

    public bool TryGetValue(TKey key, out TValue value)
    {
        return m_dictionary.TryGetValue(key, out value);
    }

    public Dictionary<TKey, TValue>.Enumerator GetEnumerator()
    {
        return m_dictionary.GetEnumerator();
    }

    public static implicit operator DictionaryReader<TKey, TValue>(Dictionary<TKey, TValue> dictionary)
    {
        return new DictionaryReader<TKey, TValue>(dictionary);
    }
}
