using System.Collections.Generic;

/// <summary>
/// Read-only view of a hash set; converting null gives a reader with IsNull set.
/// </summary>
public readonly struct HashSetReader<T>
{
    private readonly HashSet<T> m_set;

    public HashSetReader(HashSet<T> set)
    {
        m_set = set;
    }

    public bool IsNull => m_set == null;

    public HashSet<T>.Enumerator GetEnumerator()
    {
        return m_set.GetEnumerator();
    }

    public static implicit operator HashSetReader<T>(HashSet<T> set)
    {
        return new HashSetReader<T>(set);
    }
}
