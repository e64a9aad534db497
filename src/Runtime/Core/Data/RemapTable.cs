using System;
using System.Diagnostics;
using UnityEngine;

namespace Rock
{
    /// <summary>
    /// Maps between ephemeral handles and arbitrary-but-contiguous slots of data.
    /// Handles remain valid so long as targeted data has not been removed. 
    /// If the data to which they refer is removed, then handles will generate
    /// errors.
    /// The handles can be used as persistent identifiers for save games.
    /// This object does not allocate managed memory once created
    /// (assuming maximum size is not exceeded).
    /// </summary>
    public struct RemapTable
    {
        /// <summary>
        /// A handle to an entry in a remap table
        /// </summary>
        [DebuggerDisplay("Index = {Index}, Version = {Version}")]
        public readonly struct Handle
        {
            /// <summary>
            /// The index of the entry
            /// </summary>
            public readonly int Index;
            
            /// <summary>
            /// The version of the handle (for detecting stale handles that refer
            /// to slots that ended up removed).
            /// </summary>
            public readonly int Version;

            /// <summary>
            /// Whether this handle is valid or not
            /// </summary>
            public bool IsValid => Version > 0;

            /// <summary>
            /// Constructs a new handle
            /// </summary>
            public Handle(int index, int version)
            {
                Index   = index;
                Version = version;
            }

            /// <inheritdoc />
            public override string ToString()
            {
                return $"Index = {Index}, Version = {Version}";
            }
        }
        
        /// <summary>
        /// Slots always form 0..m_count-1 with no holes. Remove swaps the last slot into any gap.
        /// </summary>
        private int                 m_count;
        private IdPool              m_idPool;
        /// <summary>
        /// This is indexed by handle index and holds the slot a handle points to, plus the version
        /// that live handles must match.
        /// </summary>
        private SlotInfo[]          m_indexToSlot;
        /// <summary>
        /// This is indexed by slot and holds the handle index owning that slot. Swap-back removal
        /// uses it to repoint the last slot's handle.
        /// </summary>
        private IntDefaultMinusOne[] m_slotToIndex;
        
        /// <summary>
        /// How many entries are in this remap. This is guaranteed equal to
        /// the count of storage that is managed by this remap table.
        /// </summary>
        public int Count => m_count;

        /// <summary>
        /// How many entries in this remap before new allocations need to take place.
        /// Storage object managed by this remap table must keep at least this capacity.
        /// </summary>
        public int Capacity => m_indexToSlot.Length;

        /// <summary>
        /// Constructs a new remap table
        /// </summary>
        /// <param name="defaultCapacity"></param>
        public RemapTable(int defaultCapacity)
        {
            m_count       = 0;
            m_idPool      = new IdPool(defaultCapacity);
            m_indexToSlot = new SlotInfo[defaultCapacity];
            m_slotToIndex = new IntDefaultMinusOne[defaultCapacity];
        }

        /// <summary>
        /// Allocates a new handle
        /// </summary>
        private Handle AllocateHandle(int slot)
        {
            // fetch a new id
            var index = m_idPool.Allocate();

            // The pool can grow while allocating, so both arrays are grown to its capacity before
            // the new index is written. Otherwise the index could land past their end.
            if (m_indexToSlot.Length < m_idPool.Capacity)
            {
                // resize if needed
                Resize(m_idPool.Capacity);
            }

            // increment the version of the handle
            ref var slotInfo = ref m_indexToSlot[index];
            slotInfo.Slot = slot;
            // Versions only ever go up and survive Remove and Clear, so a reused index gets a new
            // version and old handles stop matching. The first use yields version 1, which keeps a
            // default Handle (version 0) invalid. Example: index 3 is handed out as (3,1),
            // removed, then reissued as (3,2), and (3,1) fails every check.
            slotInfo.Version++;
            
            return new Handle(index, slotInfo.Version);
        }

        /// <summary>
        /// Allocates a handle without actually adding any data to the storage.
        /// Use this overload when you manually handle adding the actual data.
        /// </summary>
        public Handle AllocateHandle()
        {
            // A slot of -1 marks a live handle with no data yet. TryGetSlot reports false for it
            // until Add(handle, out slot) assigns one.
            return AllocateHandle(-1);
        }

        /// <summary>
        /// Assigns a data slot to a handle only if the handle doesn't already
        /// have a slot assigned to it. Enforces slot immutability for
        /// implicit allocation.
        /// </summary>
        public void Add(Handle handle, out int slot)
        {
            ref var slotInfo = ref m_indexToSlot[handle.Index];
            // This is checked before touching the slot, so a stale handle can never attach data to
            // the index's new owner.
            if (slotInfo.Version != handle.Version)
            {
                throw new InvalidOperationException("Handle was already removed and its index is reused");
            }

            // Calling this again for a handle that already has a slot returns that same slot and
            // leaves m_count unchanged.
            if (slotInfo.Slot < 0)
            {
                // create implicit allocation
                slotInfo.Slot         = m_count;
                m_slotToIndex[m_count] = handle.Index;
                
                // assign output
                slot = m_count;
                
                // increment count
                m_count++;
            }
            else
            {
                slot = slotInfo.Slot;
            }
        }

        /// <summary>
        /// Allocates a handle and assigns a slot in the data storage
        /// </summary>
        public Handle Add(out int slot)
        {
            // New data always goes at the end, which keeps slots contiguous.
            var slotHandle = AllocateHandle(m_count);

            m_slotToIndex[m_count] = slotHandle.Index;
            slot                   = m_count;

            m_count++;

            return slotHandle;
        }
		
        /// <summary>
        /// Whether the handle points to a valid slot.
        /// This is false if the data had been removed.
        /// </summary>
        public bool Contains(Handle handle)
        {
            return TryGetSlot(handle, out _);
        }

        /// <summary>
        /// Attempts to fetch slot from the handle. Endpoints are notified of error such
        /// that they are able to initiate events around item not being found in slot
        /// storage.
        /// </summary>
        public bool TryGetSlot(Handle handle, out int slot)
        {
            ref SlotInfo slotInfo = ref m_indexToSlot[handle.Index];
            slot = slotInfo.Slot;
            // Both conditions are needed. The version rejects stale handles, and the slot check
            // rejects handles allocated without data. The out value is meaningful only when this
            // returns true.
            return slot >= 0 && slotInfo.Version == handle.Version;
        }

        /// <summary>
        /// Returns the related slot or -1 if the handle was invalid
        /// </summary>
        public int GetSlot(Handle handle)
        {
            return TryGetSlot(handle, out var slot) ? slot : -1;
        }
		
        /// <summary>
        /// Removes the item in the slot and returns its last slot. This enables the caller
        /// to swap its item storage backwards to keep it compact. All handles that
        /// refer to the last slot will be remapped to the removed slot of this item.
        /// </summary>
        /// <remarks>
        /// The handle passed into this function is not a valid handle after this call
        /// </remarks>
        public bool Remove(Handle handle, out int removedSlot, out int lastSlot)
        {
            // refer to this handle's info in the data
            ref var slotInfo = ref m_indexToSlot[handle.Index];
            // The version is compared first and short-circuits, so a stale handle never frees an
            // id now owned by another handle.
            if (slotInfo.Version != handle.Version || 
                !m_idPool.Deallocate(handle.Index))
            {
                // failed to deallocate handle, the handle is invalid
                lastSlot    = m_count - 1;
                removedSlot = -1;
                return false;
            }

            if (slotInfo.Slot >= 0)
            {
                // handle refers to an actual slot
                
                if (slotInfo.Slot < m_count - 1)
                {
                    // remap the slot of the last element to the removed element
                    var lastSlotInfoIndex = m_slotToIndex[m_count - 1];
                    
                    // This is the swap-back: the handle that owned the last slot now owns the
                    // removed one. Example: with 5 entries, removing slot 1 repoints the owner of
                    // slot 4 to slot 1, and the caller then moves storage item 4 to 1. When the
                    // removed slot is already last, nothing moves.
                    m_slotToIndex[slotInfo.Slot] = lastSlotInfoIndex;
 
                    ref var lastSlotInfo = ref m_indexToSlot[lastSlotInfoIndex];
                    lastSlotInfo.Slot    = slotInfo.Slot;                    
                }

                // output removed slot
                lastSlot    = m_count - 1;
                removedSlot = slotInfo.Slot;
                
                // wipe the slot info because the handle
                // will be fully removed. need to do this BEFORE decrementing m_count
                slotInfo.Slot = default;
                m_slotToIndex[m_count - 1] = default;
                
                // decrement counter
                m_count--;
				
                return true;
            }

            // the removed slot was not valid
            lastSlot    = m_count - 1;
            removedSlot = -1;
            return false;
        }

        /// <summary>
        /// Clears all handles and storage
        /// </summary>
        public void Clear()
        {
            m_count = 0;
            m_idPool.Clear();
            for (var i = 0; i < m_indexToSlot.Length; i++)
            {
                // keep the versions, so that handles from before the clear stay stale
                m_indexToSlot[i].Slot = default;
            }
            Array.Clear(m_slotToIndex, 0, m_slotToIndex.Length);
        }

        /// <summary>
        /// Resizes the internal data storage which can allow for new
        /// data to be added to its managed storage system.
        /// </summary>
        private void Resize(int capacity)
        {
            // Array.Resize keeps existing entries, and new entries start at default, so their
            // versions start at 0.
            Array.Resize(ref m_indexToSlot, capacity);
            Array.Resize(ref m_slotToIndex, capacity);
        }
		
        private struct SlotInfo
        {
            public IntDefaultMinusOne Slot;
            public int Version;
        }
    }

    public static class RemapTableExtensions
    {
        /// <summary>
        /// Uses the remap table's storage management to hand out an index which
        /// we can then assign to the data storage object
        /// </summary>
        public static RemapTable.Handle Add<TStorage,TItem>(this ref RemapTable table, ref TStorage storage, TItem item) 
                where TStorage : struct, IStorage<TItem>
                where TItem : struct
        {
            // The table is added to first because allocating may grow table.Capacity. Storage is
            // then grown to match before the slot is written.
            var handle = table.Add(out var slot);

            if (storage.Capacity < table.Capacity)
            {
                storage.Resize(table.Capacity);
            }
			
            storage.Add(slot, item);
            return handle;
        }

        /// <summary>
        /// Same as its other overload, but you can predetermine
        /// the handle of the item that will be added.
        /// </summary>
        public static void Add<TStorage,TItem>(this ref RemapTable table, ref TStorage storage, RemapTable.Handle handle, TItem item) 
                where TStorage : struct, IStorage<TItem>
                where TItem : struct
        {
            // This throws on a stale handle before storage is touched. A handle that already owns
            // a slot gets that same slot back.
            table.Add(handle, out var slot);
			
            if (storage.Capacity < table.Capacity)
            {
                storage.Resize(table.Capacity);
            }
			
            storage.Add(slot, item);
        }
		
        /// <summary>
        /// Updates the item for the given handle. 
        /// </summary>
        public static void Update<TStorage,TItem>(this ref RemapTable table, ref TStorage storage, RemapTable.Handle handle, TItem item) 
                where TStorage : struct, IStorage<TItem>
                where TItem : struct
        {
            // An invalid or removed handle is logged and ignored instead of throwing.
            if (table.TryGetSlot(handle, out var slot))
            {
                storage.Update(slot, item);
            }
            else
            {
                UnityEngine.Debug.LogError($"Invalid slot for handle {handle}");
            }
        }
		
        /// <summary>
        /// Removes the item for the given handle. 
        /// </summary>
        public static void Remove<TStorage>(this ref RemapTable table, ref TStorage storage, RemapTable.Handle handle) 
            where TStorage : struct, IStorage
        {
            // remove the slot and request move of last to removed
            if (table.Remove(handle, out var removedSlot, out var lastSlot))
            {
                // This runs only when a real slot was freed. Storage must move its item at
                // lastSlot into removedSlot to mirror the table's remap.
                storage.RemoveAtSwapBack(removedSlot, lastSlot);
            }
        }
    }
}
