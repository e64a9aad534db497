using System;

/// <summary>
/// An array that grows when an item is set past its end.
/// </summary>
public class ArrayStore<T>
{
    private T[] m_items;

    public ArrayStore(int capacity)
    {
        m_items = new T[capacity];
    }

    public T this[int index]
    {
        get => m_items[index];
        set
        {
            if (index >= m_items.Length)
            {
                Array.Resize(ref m_items, Math.Max(index + 1, m_items.Length * 2));
            }

            m_items[index] = value;
        }
    }
}
