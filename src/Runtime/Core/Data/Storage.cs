namespace Rock
{
    /// <summary>
    /// Manages storage around a contiguous type of data
    /// </summary>
    /// <typeparam name="TStorage">The storage that has access type to the data</typeparam>
    /// <typeparam name="TItem">The type of item in the storage</typeparam>
    public struct Storage<TStorage, TItem> 
            where TStorage : struct, IStorage<TItem> 
            where TItem : struct
    {
        /// <summary>
        /// The remap table used to map contiguous indices
        /// </summary>
        private RemapTable m_table;

        /// <summary>
        /// The data being managed
        /// </summary>
        private TStorage m_data;

        /// <summary>
        /// The amount of items in this storage object
        /// </summary>
        public int Count => m_table.Count;

        /// <summary>
        /// Read-only access to the underlying data storage object.
        /// </summary>
        public TStorage Data => m_data;

        /// <summary>
        /// Constructs a new storage object
        /// </summary>
        public Storage(TStorage data)
        {
            m_table = new RemapTable(data.Capacity);
            m_data  = data;
        }

        /// <summary>
        /// Adds an item to the storage and returns a persistent
        /// handle that we can use to access the data
        /// </summary>
        public RemapTable.Handle Add(TItem item)
        {
            return m_table.Add(ref m_data, item);
        }

        /// <summary>
        /// Removes the underlying item that the handle refers to.
        /// Nothing is removed if the handle does not refer to a valid item.
        /// </summary>
        public void Remove(RemapTable.Handle handle)
        {
            m_table.Remove(ref m_data, handle);
        }

        /// <summary>
        /// Updates an item.
        /// It is an error if the handle does not refer to an item in storage.
        /// </summary>
        public void Update(RemapTable.Handle handle, TItem item)
        {
            m_table.Update(ref m_data, handle, item);
        }
		
        /// <summary>
        /// Returns the slot for the given handle. Returns -1 if handle is invalid.
        /// </summary>
        public int GetSlot(RemapTable.Handle handle)
        {
            return m_table.GetSlot(handle);
        }

        /// <summary>
        /// Attempts to return a slot for the given handle, enabling callers to immediately
        /// chech whether the item referred to the handle is still available in storage.
        /// </summary>
        public bool TryGetSlot(RemapTable.Handle handle, out int slot)
        {
            return m_table.TryGetSlot(handle, out slot);
        }
    }
}
