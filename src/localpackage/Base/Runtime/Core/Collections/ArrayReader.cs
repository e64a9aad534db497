/*
 * Wraps an array as a read-only list without copying it. A null array counts as empty for Count,
 * IndexOf, ToArray and enumeration, while the indexer throws. The public struct enumerator lets
 * foreach run without boxing. ToArray hands out a clone, so callers cannot write into the wrapped
 * array. Arrays convert implicitly.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Read-only view of an array; a default reader is empty.
/// </summary>
public readonly struct ArrayReader<T> : IReadOnlyList<T>
{
    /// <summary>
    /// Empty shares one zero-length array. A default reader differs from it: its IsNull is true.
    /// </summary>
    public static readonly ArrayReader<T> Empty = new ArrayReader<T>(EmptyArray<T>.Value);

    private readonly T[] m_array;

    public ArrayReader(T[] array)
    {
        m_array = array;
    }

    public bool IsNull => m_array == null;

    public int Count => m_array == null ? 0 : m_array.Length;

    public T this[int index] => m_array == null ? throw new IndexOutOfRangeException() : m_array[index];

    public int IndexOf(T item)
    {
        return m_array == null ? -1 : Array.IndexOf(m_array, item);
    }

    /// <summary>
    /// Returns a copy of the elements.
    /// </summary>
    public T[] ToArray()
    {
        return m_array == null ? new T[0] : (T[])m_array.Clone();
    }

    public Enumerator GetEnumerator()
    {
        return new Enumerator(m_array);
    }

    IEnumerator<T> IEnumerable<T>.GetEnumerator()
    {
        return GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public static implicit operator ArrayReader<T>(T[] array)
    {
        return new ArrayReader<T>(array);
    }

    public struct Enumerator : IEnumerator<T>
    {
        private readonly T[] m_array;
        private int m_index;

        public Enumerator(T[] array)
        {
            m_array = array;
            m_index = -1;
        }

        /// <summary>
        /// Valid only after MoveNext has returned true; before that the index is -1.
        /// </summary>
        public T Current => m_array[m_index];

        object IEnumerator.Current => Current;

        public bool MoveNext()
        {
            // A null array yields nothing, so foreach over a default reader does not throw.
            if (m_array == null)
            {
                return false;
            }
            m_index++;
            return m_index < m_array.Length;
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
