/*
 * Keeps a list of values per key plus a running total of all values, and recycles the list of a
 * key that loses its last value through a pool, so later new keys reuse it instead of allocating.
 * Add and Remove keep m_count equal to the sum of all list lengths. TryGetValues hands out a
 * struct view over one key's list that can be enumerated without allocating.
 */
using System.Collections.Generic;

/// <summary>
/// A dictionary that maps each key to a list of values.
/// </summary>
public class MultiDictionary<TKey, TValue>
{
    private readonly Dictionary<TKey, List<TValue>> m_lookup;
    /// <summary>
    /// Lists of removed keys, already emptied; Add pops one before allocating a new list of
    /// m_valueCapacity.
    /// </summary>
    private readonly Stack<List<TValue>> m_pool = new Stack<List<TValue>>();
    private readonly int m_valueCapacity;
    private int m_count;

    public MultiDictionary(int keyCapacity, int valueCapacity)
    {
        m_lookup = new Dictionary<TKey, List<TValue>>(keyCapacity);
        m_valueCapacity = valueCapacity;
    }

    /// <summary>
    /// Number of values over all keys.
    /// </summary>
    public int Count => m_count;

    public int KeyCount => m_lookup.Count;

    public void Add(TKey key, TValue value)
    {
        // A new key takes a pooled list if there is one. Duplicate values are kept, so Add(k, a)
        // twice gives Count 2 and KeyCount 1.
        if (!m_lookup.TryGetValue(key, out var list))
        {
            list = m_pool.Count > 0 ? m_pool.Pop() : new List<TValue>(m_valueCapacity);
            m_lookup.Add(key, list);
        }
        list.Add(value);
        m_count++;
    }

    /// <summary>
    /// Removes one occurrence of value under key; a key without values is removed.
    /// </summary>
    public bool Remove(TKey key, TValue value)
    {
        // List.Remove drops only the first equal value, so after the two adds above, Remove(k, a)
        // leaves one a under k and Count at 1.
        if (!m_lookup.TryGetValue(key, out var list) || !list.Remove(value))
        {
            return false;
        }
        m_count--;
        // An emptied list leaves the lookup, so KeyCount and TryGetValues no longer see the key.
        // It then goes to the pool for reuse.
        if (list.Count == 0)
        {
            m_lookup.Remove(key);
            m_pool.Push(list);
        }
        return true;
    }

    public void Clear()
    {
        foreach (var list in m_lookup.Values)
        {
            list.Clear();
            m_pool.Push(list);
        }
        m_lookup.Clear();
        m_count = 0;
    }

    public bool TryGetValues(TKey key, ref ValueList values)
    {
        if (m_lookup.TryGetValue(key, out var list))
        {
            // The view wraps the stored list itself, not a copy.
            values = new ValueList(list);
            return true;
        }
        values = default(ValueList);
        return false;
    }

    /// <summary>
    /// The values of one key; default is empty.
    /// </summary>
    public struct ValueList
    {
        private readonly List<TValue> m_list;

        public ValueList(List<TValue> list)
        {
            m_list = list;
        }

        public Enumerator GetEnumerator()
        {
            return new Enumerator(m_list);
        }

        public struct Enumerator
        {
            private readonly List<TValue> m_list;
            private int m_index;

            public Enumerator(List<TValue> list)
            {
                m_list = list;
                // Starts before the first item, so the first MoveNext moves to index 0. A null
                // list, as in a default ValueList, yields nothing.
                m_index = -1;
            }

            public TValue Current => m_list[m_index];

            public bool MoveNext()
            {
                if (m_list == null)
                {
                    return false;
                }
                m_index++;
                return m_index < m_list.Count;
            }
        }
    }

    /// <summary>
    /// Read-only view of the dictionary.
    /// </summary>
    public readonly struct Reader
    {
        private readonly MultiDictionary<TKey, TValue> m_dictionary;

        public Reader(MultiDictionary<TKey, TValue> dictionary)
        {
            m_dictionary = dictionary;
        }

        public static implicit operator Reader(MultiDictionary<TKey, TValue> dictionary)
        {
            return new Reader(dictionary);
        }
    }
}
