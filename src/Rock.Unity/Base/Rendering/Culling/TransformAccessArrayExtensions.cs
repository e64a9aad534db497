using System;
using UnityEngine.Jobs;

public static class TransformAccessArrayExtensions
{
    /// <summary>
    /// Sets the capacity, keeping the entries; it never drops below the length.
    /// </summary>
    public static void Resize(this TransformAccessArray array, int capacity)
    {
        array.capacity = Math.Max(capacity, array.length);
    }
}
