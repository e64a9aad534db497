/*
 * Uploads a single struct by copying it into a one-element temporary NativeArray, which is
 * disposed after SetData.
 */
using System.Runtime.CompilerServices;
using Unity.Collections;
using UnityEngine;

public static class GraphicsBufferExtensions
{
    public static void SetData<T>(this GraphicsBuffer buffer, T data) where T : struct
    {
        using var array = new NativeArray<T>(1, Allocator.Temp, NativeArrayOptions.UninitializedMemory);

        array[0] = data;

        buffer.SetData(array);
    }
}
