using System;

/// <summary>
/// A growable list that exposes its backing array.
/// </summary>
public class ArrayList<T>
{
    private T[] m_data;
    private int m_count;

    public ArrayList(int capacity)
    {
        m_data = new T[capacity];
    }

    /// <summary>
    /// The backing array; it may be longer than Count.
    /// </summary>
    public T[] Data => m_data;

    public int Count => m_count;

    public T this[int index]
    {
        get
        {
            if ((uint)index >= (uint)m_count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            return m_data[index];
        }
    }

    public void Add(T item)
    {
        ArrayHelper.Add(ref m_data, ref m_count, item);
    }

    public void Clear()
    {
        Array.Clear(m_data, 0, m_count);
        m_count = 0;
    }

    public ArraySlice<T>.Enumerator GetEnumerator()
    {
        return new ArraySlice<T>(m_data, 0, m_count).GetEnumerator();
    }
}
