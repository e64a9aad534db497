/*
 * Queues add, remove and update requests against a storage struct and replays them in arrival
 * order when Apply is called, so Data changes only inside Apply. Add returns a handle from the
 * remap table at once, even though the item is written later, and GetSlot maps that handle to a
 * slot. Count reads the table, and QueueSize counts the requests still waiting.
 */
using System.Collections.Generic;
using Rock;

public struct DeferredStorage<TStorage, TItem>
    where TStorage : struct, IStorage<TItem> where TItem : struct
{
    public TStorage Data;
    RemapTable m_table;
    Queue<Element> m_queue;

    public int Count => m_table.Count;

    public int QueueSize => m_queue.Count;

    public DeferredStorage(TStorage data, int defaultQueueCapacity = 16)
    {
        // The remap table is sized from the capacity of the storage passed in.
        m_table = new RemapTable(data.Capacity);
        m_queue = new Queue<Element>(defaultQueueCapacity);
        Data = data;
    }

    public RemapTable.Handle Add(TItem item)
    {
        // The handle is allocated before the item reaches Data, so a Remove or Update queued after
        // this Add can already name it within the same batch.
        var next = m_table.AllocateHandle();
        m_queue.Enqueue(new Element {Operation = Operation.Add, Handle = next, Data = item});
        return next;
    }

    public void Remove(RemapTable.Handle handle) => m_queue.Enqueue(new Element {Operation = Operation.Remove, Handle = handle});

    public void Update(RemapTable.Handle handle, TItem item) => m_queue.Enqueue(new Element {Operation = Operation.Update, Handle = handle, Data = item});

    /// <summary>
    /// Requests are drained first in, first out, so Add, Update and Remove on one handle run in
    /// that order; Data is passed by ref so the table can change the storage in place.
    /// </summary>
    public void Apply()
    {
        while (m_queue.TryDequeue(out var next))
        {
            switch (next.Operation)
            {
                case Operation.Add:
                    m_table.Add(ref Data, next.Handle, next.Data);
                    break;
                case Operation.Remove:
                    m_table.Remove(ref Data, next.Handle);
                    break;
                case Operation.Update:
                    m_table.Update(ref Data, next.Handle, next.Data);
                    break;
            }
        }
    }

    public int GetSlot(RemapTable.Handle handle) => m_table.GetSlot(handle);

    struct Element
    {
        public Operation Operation;
        public RemapTable.Handle Handle;
        public TItem Data;
    }

    enum Operation
    {
        Add,
        Remove,
        Update,
    }
}
