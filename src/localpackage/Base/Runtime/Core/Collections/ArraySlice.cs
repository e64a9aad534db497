/*
 * Describes count elements of an array starting at offset, without copying, and enumerates them
 * with a struct enumerator. An ArrayList converts implicitly to a slice over its used part.
 * Callers must keep offset plus count within the array.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A range of an array; default is empty. The layout does not depend on T.
/// </summary>
public readonly struct ArraySlice<T>
{
    private readonly T[] m_array;
    private readonly int m_offset;
    private readonly int m_count;

    public ArraySlice(T[] array, int offset, int count)
    {
        m_array = array;
        m_offset = offset;
        m_count = count;
    }

    public Enumerator GetEnumerator()
    {
        return new Enumerator(this);
    }

    public static implicit operator ArraySlice<T>(ArrayList<T> list)
    {
        // The slice shares list.Data. A later Add that grows the list moves the list to a new
        // array and leaves this slice on the old one.
        return new ArraySlice<T>(list.Data, 0, list.Count);
    }

    public struct Enumerator : IEnumerator<T>
    {
        private readonly ArraySlice<T> m_slice;
        private int m_index;

        public Enumerator(ArraySlice<T> slice)
        {
            m_slice = slice;
            m_index = -1;
        }

        public T Current => m_slice.m_array[m_slice.m_offset + m_index];

        object IEnumerator.Current => Current;

        public bool MoveNext()
        {
            // A default slice has count 0, so MoveNext fails at once and the null array is never
            // read.
            m_index++;
            return m_index < m_slice.m_count;
        }

        public void Reset()
        {
            m_index = -1;
        }

        public void Dispose()
        {
        }
    }
}
