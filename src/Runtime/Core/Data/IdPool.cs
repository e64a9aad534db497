using System;
using System.Collections.Generic;

/// <summary>
/// Hands out integer ids from 0 up, reusing freed ones first.
/// The capacity doubles when every id is taken.
/// </summary>
public class IdPool
{
    private bool[] m_allocated;
    private readonly Stack<int> m_free = new Stack<int>();
    private int m_next;

    /// <summary>Greater than the highest id handed out.</summary>
    public int Capacity => m_allocated.Length;

    public IdPool(int capacity)
    {
        m_allocated = new bool[capacity];
    }

    public int Allocate()
    {
        var id = m_free.Count > 0 ? m_free.Pop() : m_next++;
        if (id >= m_allocated.Length)
        {
            Array.Resize(ref m_allocated, Math.Max(1, m_allocated.Length * 2));
        }

        m_allocated[id] = true;
        return id;
    }

    /// <summary>Frees an allocated id; false when the id is out of range or already free.</summary>
    public bool Deallocate(int id)
    {
        if (id < 0 || id >= m_next || !m_allocated[id])
        {
            return false;
        }

        m_allocated[id] = false;
        m_free.Push(id);
        return true;
    }

    public void Clear()
    {
        Array.Clear(m_allocated, 0, m_allocated.Length);
        m_free.Clear();
        m_next = 0;
    }
}
