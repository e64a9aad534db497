/*
 * Slot-indexed, disposable storage with a capacity and swap-back removal; the generic form adds
 * per-slot add and update.
 */
using System;
using UnityEngine.Scripting;
using Object = System.Object;

public interface IStorage : IDisposable
{
    int Capacity { get; }
    void Resize(int capacity);
    void RemoveAtSwapBack(int removedSlot, int lastSlot);
}

public interface IStorage<T> : IStorage
{
    void Add(int slot, T arg);
    void Update(int slot, T arg);
}
