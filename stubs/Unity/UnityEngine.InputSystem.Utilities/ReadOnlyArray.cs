// Stand-in for the Input System package's ReadOnlyArray<T>: a read-only window on an array.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.InputSystem.Utilities
{
    public struct ReadOnlyArray<T> : IReadOnlyList<T>
    {
        private readonly T[] m_array;
        private readonly int m_start;
        private readonly int m_count;

        public ReadOnlyArray(T[] array, int index, int length)
        {
            m_array = array;
            m_start = index;
            m_count = length;
        }

        public int Count => m_count;

        public T this[int index] => index >= 0 && index < m_count ? m_array[m_start + index] : throw new ArgumentOutOfRangeException(nameof(index));

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < m_count; i++)
            {
                yield return m_array[m_start + i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public static implicit operator ReadOnlyArray<T>(T[] array) => new ReadOnlyArray<T>(array, 0, array?.Length ?? 0);
    }
}
