public static class ArrayReaderExtensions
{
    /// <summary>
    /// Returns the reader, or an empty reader when it has no array.
    /// </summary>
    public static ArrayReader<T> OrEmpty<T>(this ArrayReader<T> reader)
    {
        return reader.IsNull ? ArrayReader<T>.Empty : reader;
    }

    /// <summary>
    /// Element at index, default when out of range.
    /// </summary>
    public static T At<T>(this ArrayReader<T> reader, int index)
    {
        return index >= 0 && index < reader.Count ? reader[index] : default(T);
    }

    /// <summary>
    /// A new reader over the elements of both readers.
    /// </summary>
    public static ArrayReader<T> Append<T>(this ArrayReader<T> reader, ArrayReader<T> other)
    {
        var result = new T[reader.Count + other.Count];
        for (int i = 0; i < reader.Count; i++)
        {
            result[i] = reader[i];
        }
        for (int i = 0; i < other.Count; i++)
        {
            result[reader.Count + i] = other[i];
        }
        return result;
    }
}
