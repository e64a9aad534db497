using System;

/// <summary>
/// Extensions specific for <see cref="ItemCollection"/>s.
/// </summary>
public static class ItemCollectionExtensions
{
    public static void SetData<T, TEnumerator>(this ref ItemCollection<T> collection, TEnumerator enumerator, Func<T, bool> predicate) where TEnumerator : struct, System.Collections.Generic.IEnumerator<T>
    {
        collection.SetData(new FilteredEnumeration<TEnumerator, T>(enumerator, predicate));
    }

    public static void SetData<T, TContext, TEnumerator>(this ref ItemCollection<(TContext, T)> collection, TContext context, TEnumerator enumerator) where TEnumerator : struct, System.Collections.Generic.IEnumerator<T>
    {
        collection.SetData(new WithSwapEnumerator<TEnumerator, TContext, T>(enumerator, context));
    }

    public static void SetData<T, TContext, TEnumerator>(this ref ItemCollection<(TContext, T)> collection, TContext context, TEnumerator enumerator, Func<T, bool> predicate) where TEnumerator : struct, System.Collections.Generic.IEnumerator<T>
    {
        collection.SetData(new WithSwapEnumerator<FilteredEnumeration<TEnumerator, T>, TContext, T>(new FilteredEnumeration<TEnumerator, T>(enumerator, predicate), context));
    }

    /// <summary>
    /// Specialization for integers.
    /// </summary>
    /// <param name="collection"> The collection with which to initialize the data with. </param>
    /// <param name="count"> The number of integers to initialize the collection with, starting from <paramref name="startIndex"/>. </param>
    public static void SetData(this ref ItemCollection<int> collection, int count, int startIndex = 0)
    {
        using var token = collection.Clear();
        for (var i = startIndex; i < startIndex + count; i++)
        {
            collection.Add(i);
        }
    }

    public static void SetData<T>(this ref ItemCollection<int, T> collection, int count, int startIndex = 0) where T : ItemElement<int>
    {
        using var token = collection.Clear();
        for (var i = startIndex; i < startIndex + count; i++)
        {
            collection.Add(i);
        }
    }
}
