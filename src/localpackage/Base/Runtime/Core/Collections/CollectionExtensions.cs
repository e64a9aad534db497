using System;
using System.Collections.Generic;

/// <summary>
/// Extension methods for arrays, lists, dictionaries and strings.
/// </summary>
public static class CollectionExtensions
{
    /// <summary>
    /// Scope over a shared collection: the collection is cleared on Dispose.
    /// </summary>
    public struct ClearToken<T> : IDisposable
    {
        private readonly ICollection<T> m_collection;

        public ClearToken(ICollection<T> collection)
        {
            m_collection = collection;
        }

        public void Dispose()
        {
            m_collection?.Clear();
        }
    }

    /// <summary>
    /// Scope over a shared array: the array is cleared on Dispose.
    /// </summary>
    public struct ClearArrayToken<T> : IDisposable
    {
        private readonly T[] m_array;

        public ClearArrayToken(T[] array)
        {
            m_array = array;
        }

        public void Dispose()
        {
            if (m_array != null)
            {
                Array.Clear(m_array, 0, m_array.Length);
            }
        }
    }

    public static ClearToken<T> Temporary<T>(this ICollection<T> collection)
    {
        return new ClearToken<T>(collection);
    }

    public static ClearArrayToken<T> Temporary<T>(this T[] array)
    {
        return new ClearArrayToken<T>(array);
    }

    /// <summary>
    /// Element at index, default when out of range or when the array is null.
    /// </summary>
    public static T At<T>(this T[] array, int index)
    {
        return array != null && (uint)index < (uint)array.Length ? array[index] : default(T);
    }

    public static T At<T>(this T[] array, int index, T fallback)
    {
        return array != null && (uint)index < (uint)array.Length ? array[index] : fallback;
    }

    public static T At<T>(this List<T> list, int index)
    {
        return list != null && (uint)index < (uint)list.Count ? list[index] : default(T);
    }

    public static T At<T>(this List<T> list, int index, T fallback)
    {
        return list != null && (uint)index < (uint)list.Count ? list[index] : fallback;
    }

    /// <summary>
    /// Removes and returns the last element.
    /// </summary>
    public static T Pop<T>(this List<T> list)
    {
        int last = list.Count - 1;
        var item = list[last];
        list.RemoveAt(last);
        return item;
    }

    /// <summary>
    /// Inserts an item into a sorted list, after the elements that compare equal.
    /// </summary>
    public static void InsertSorted<T>(this List<T> list, T item, IComparer<T> comparer)
    {
        int low = 0;
        int high = list.Count;
        while (low < high)
        {
            int mid = low + (high - low) / 2;
            if (comparer.Compare(list[mid], item) <= 0)
            {
                low = mid + 1;
            }
            else
            {
                high = mid;
            }
        }
        list.Insert(low, item);
    }

    /// <summary>
    /// Removes the elements for which the predicate returns false, keeping the order.
    /// </summary>
    public static void KeepAll<T, TContext>(this List<T> list, TContext context, Func<TContext, T, bool> predicate)
    {
        int write = 0;
        for (int read = 0; read < list.Count; read++)
        {
            var item = list[read];
            if (predicate(context, item))
            {
                list[write++] = item;
            }
        }
        list.RemoveRange(write, list.Count - write);
    }

    /// <summary>
    /// Copies the list into a new array whose element type is elementType.
    /// </summary>
    public static Array ToArray<T>(this List<T> list, Type elementType)
    {
        var result = Array.CreateInstance(elementType, list.Count);
        for (int i = 0; i < list.Count; i++)
        {
            result.SetValue(list[i], i);
        }
        return result;
    }

    /// <summary>
    /// True when the enumerator yields exactly the elements of the array, in order.
    /// </summary>
    public static bool EqualsEnumerator<T, TEnumerator>(this T[] array, TEnumerator enumerator) where TEnumerator : IEnumerator<T>
    {
        var comparer = EqualityComparer<T>.Default;
        int index = 0;
        while (enumerator.MoveNext())
        {
            if (index >= array.Length || !comparer.Equals(array[index], enumerator.Current))
            {
                return false;
            }
            index++;
        }
        return index == array.Length;
    }

    public static void Fill<T>(this T[] array, T value)
    {
        Array.Fill(array, value);
    }

    public static bool Contains<T>(this T[] array, T value)
    {
        return Array.IndexOf(array, value) >= 0;
    }

    public static int IndexOf<T>(this List<T> list, T value, IEqualityComparer<T> comparer)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (comparer.Equals(list[i], value))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Like ToDictionary, but a later element with the same key replaces an earlier one.
    /// </summary>
    public static Dictionary<TKey, TValue> ToDictionaryOverwrite<T, TKey, TValue>(this IEnumerable<T> source, Func<T, TKey> keySelector, Func<T, TValue> valueSelector, IEqualityComparer<TKey> comparer)
    {
        var result = new Dictionary<TKey, TValue>(comparer);
        foreach (var item in source)
        {
            result[keySelector(item)] = valueSelector(item);
        }
        return result;
    }

    /// <summary>
    /// Returns the value for key, adding a new one first when it is missing.
    /// </summary>
    public static TValue GetOrCreate<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key) where TValue : new()
    {
        if (!dictionary.TryGetValue(key, out var value))
        {
            value = new TValue();
            dictionary.Add(key, value);
        }
        return value;
    }

    public static string JoinString(this IEnumerable<string> values, string separator)
    {
        return string.Join(separator, values);
    }

    /// <summary>
    /// The text before the first separator, or the whole text when there is none.
    /// </summary>
    public static string GetFirstPart(this string text, char separator)
    {
        int index = text.IndexOf(separator);
        return index < 0 ? text : text.Substring(0, index);
    }

    public static bool IsNullOrWhiteSpace(this string text)
    {
        return string.IsNullOrWhiteSpace(text);
    }
}
