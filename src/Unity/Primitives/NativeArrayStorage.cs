/*
 * Implements IStorage over a persistent native array, in which a slot is an array index and a
 * removal copies the last slot over the removed one.
 */
using System;
using Unity.Collections;

public struct NativeArrayStorage<T> : IStorage<T>, IStorage, IDisposable where T : unmanaged
{
    public NativeArray<T> Data;

    public int Capacity => Data.Length;

    public NativeArrayStorage(int defaultCapacity)
    {
        // Memory is left uninitialized, so a slot holds undefined data until written; the owner
        // must call Dispose.
        Data = new NativeArray<T>(defaultCapacity, Allocator.Persistent, NativeArrayOptions.UninitializedMemory);
    }

    public void Dispose()
    {
        Data.Dispose();
    }

    void IStorage<T>.Add(int slot, T data) => Data[slot] = data;

    void IStorage<T>.Update(int slot, T data) => Data[slot] = data;

    void IStorage.Resize(int capacity) => NativeArrayExtensions.Resize(ref Data, capacity, Allocator.Persistent);

    void IStorage.RemoveAtSwapBack(int removedSlot, int lastSlot)
    {
        // When the removed slot is already the last one, nothing needs moving.
        if (removedSlot != lastSlot)
            Data[removedSlot] = Data[lastSlot];
    }
}
