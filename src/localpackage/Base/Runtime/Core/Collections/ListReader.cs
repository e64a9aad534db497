/*
 * Exposes a List as an IReadOnlyList without copying it. Count, the indexer and enumeration all
 * read the live list, so later changes show through. The public GetEnumerator returns the list's
 * struct enumerator, so foreach does not allocate.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Read-only view of a list.
/// </summary>
public readonly struct ListReader<T> : IReadOnlyList<T>
{
    public static readonly ListReader<T> Empty = new ListReader<T>(new List<T>(0));

    private readonly List<T> m_list;

    public ListReader(List<T> list)
    {
        m_list = list;
    }

    public int Count => m_list.Count;

    public T this[int index] => m_list[index];

    public List<T>.Enumerator GetEnumerator()
    {
        return m_list.GetEnumerator();
    }

    IEnumerator<T> IEnumerable<T>.GetEnumerator()
    {
        return m_list.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return m_list.GetEnumerator();
    }

    public static implicit operator ListReader<T>(List<T> list)
    {
        return new ListReader<T>(list);
    }
}
