/*
 * Adds NativeArray and NativeList helpers for string creation, resizing, raw zeroing and span
 * views. The NativeList span methods go through AsArray and delegate to the NativeArray overloads,
 * so all slicing is range-checked in one place.
 */
using System;
using System.Runtime.CompilerServices;
using Unity.Burst;
using Unity.Burst.Intrinsics;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;
using Unity.Collections;

using static Unity.Burst.Intrinsics.X86.Avx;
using static Unity.Burst.Intrinsics.X86.Sse4_1;

public static class NativeArrayExtensions
{
    public static string CreateString(this NativeArray<char> array)
    {
        var stringArray = new char[array.Length];

        array.CopyTo(stringArray);

        return new string(stringArray);
    }

    /// <summary>
    /// Replaces the caller's array through ref: allocates the new array, copies source.Length
    /// elements, then disposes the old one, so newCapacity must be at least source.Length. With the
    /// default ClearMemory option, the added tail is zeroed.
    /// </summary>
    public static void Resize<T>(this ref NativeArray<T> source, int newCapacity, Allocator allocator, NativeArrayOptions options = NativeArrayOptions.ClearMemory) where T : struct
    {
        var resized = new NativeArray<T>(newCapacity, allocator, options);

        NativeArray<T>.Copy(source, resized, source.Length);

        source.Dispose();
        source = resized;
    }

    public static unsafe void Clear<T>(this NativeArray<T> array) where T : struct
    {
        Clear(array, array.Length);
    }

    public static unsafe void Clear<T>(this NativeArray<T> array, int length) where T : struct
    {
        // Clears SizeOf<T>() * length bytes from the start of the array; length must not exceed
        // array.Length.
        UnsafeUtility.MemClear(array.GetUnsafePtr(), UnsafeUtility.SizeOf<T>() * length);
    }

    public static unsafe Span<T> AsSpan<T>(this NativeArray<T> array, int start, int length) where T : struct
    {
        // Slice throws ArgumentOutOfRangeException when start and length fall outside the array.
        return array.AsSpan().Slice(start, length);
    }

    public static unsafe ReadOnlySpan<T> AsReadOnlySpan<T>(this NativeArray<T> array, int start, int length) where T : struct
    {
        return array.AsReadOnlySpan().Slice(start, length);
    }

    public static unsafe Span<T> AsSpan<T>(this NativeList<T> list) where T : unmanaged
    {
        // AsArray views the list's memory for its current Length only, so the span should not be
        // kept after the list grows.
        return AsSpan(list.AsArray(), 0, list.Length);
    }

    public static unsafe ReadOnlySpan<T> AsReadOnlySpan<T>(this NativeList<T> list) where T : unmanaged
    {
        return AsReadOnlySpan(list.AsArray(), 0, list.Length);
    }

    public static unsafe Span<T> AsSpan<T>(this NativeList<T> list, int start, int length) where T : unmanaged
    {
        return AsSpan(list.AsArray(), start, length);
    }

    public static unsafe ReadOnlySpan<T> AsReadOnlySpan<T>(this NativeList<T> list, int start, int length) where T : unmanaged
    {
        return AsReadOnlySpan(list.AsArray(), start, length);
    }
}
