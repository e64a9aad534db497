using System;

/// <summary>
/// Helpers for arrays used as growable lists or as exact-length lists.
/// </summary>
public static class ArrayHelper
{
    private const int MinimumCapacity = 4;

    /// <summary>
    /// Adds an item at index count, growing the array when full.
    /// </summary>
    public static void Add<T>(ref T[] array, ref int count, T item)
    {
        EnsureCapacity(ref array, count + 1);
        array[count] = item;
        count++;
    }

    /// <summary>
    /// Inserts an item at index into the first count elements, growing the array when full.
    /// </summary>
    public static void Insert<T>(ref T[] array, ref int count, int index, T item)
    {
        if ((uint)index > (uint)count)
        {
            throw new ArgumentOutOfRangeException(nameof(index));
        }
        EnsureCapacity(ref array, count + 1);
        if (index < count)
        {
            Array.Copy(array, index, array, index + 1, count - index);
        }
        array[index] = item;
        count++;
    }

    /// <summary>
    /// Returns a new array one longer, with item at index.
    /// </summary>
    public static void Insert<T>(ref T[] array, int index, T item)
    {
        int length = array == null ? 0 : array.Length;
        if ((uint)index > (uint)length)
        {
            throw new ArgumentOutOfRangeException(nameof(index));
        }
        var result = new T[length + 1];
        if (index > 0)
        {
            Array.Copy(array, 0, result, 0, index);
        }
        result[index] = item;
        if (index < length)
        {
            Array.Copy(array, index, result, index + 1, length - index);
        }
        array = result;
    }

    /// <summary>
    /// Returns a new array one shorter, without the element at index.
    /// </summary>
    public static void RemoveAt<T>(ref T[] array, int index)
    {
        array = Except(array, index);
    }

    /// <summary>
    /// Grows the array (keeping its contents) so it holds at least minCapacity elements; null allocates.
    /// </summary>
    public static void EnsureCapacity<T>(ref T[] array, int minCapacity)
    {
        if (array == null)
        {
            array = new T[Math.Max(minCapacity, 0)];
            return;
        }
        if (array.Length < minCapacity)
        {
            int newLength = Math.Max(Math.Max(array.Length * 2, MinimumCapacity), minCapacity);
            Array.Resize(ref array, newLength);
        }
    }

    /// <summary>
    /// Sets all elements to default.
    /// </summary>
    public static void Clear<T>(T[] array)
    {
        if (array != null)
        {
            Array.Clear(array, 0, array.Length);
        }
    }

    /// <summary>
    /// A copy of length elements starting at start.
    /// </summary>
    public static T[] Range<T>(T[] array, int start, int length)
    {
        var result = new T[length];
        Array.Copy(array, start, result, 0, length);
        return result;
    }

    /// <summary>
    /// A new array with item added at the end.
    /// </summary>
    public static T[] Append<T>(T[] array, T item)
    {
        int length = array == null ? 0 : array.Length;
        var result = new T[length + 1];
        if (length > 0)
        {
            Array.Copy(array, result, length);
        }
        result[length] = item;
        return result;
    }

    /// <summary>
    /// A new array without the element at index.
    /// </summary>
    public static T[] Except<T>(T[] array, int index)
    {
        if ((uint)index >= (uint)array.Length)
        {
            throw new ArgumentOutOfRangeException(nameof(index));
        }
        var result = new T[array.Length - 1];
        Array.Copy(array, 0, result, 0, index);
        Array.Copy(array, index + 1, result, index, array.Length - index - 1);
        return result;
    }
}
