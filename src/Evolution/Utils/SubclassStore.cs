/*
 * Groups objects by runtime type in a tree that mirrors the class hierarchy below T. Each Lookup
 * holds an element array and the index of its base type's lookup. Add stores an element under its
 * exact type and under every ancestor up to T, so Get for a type returns all instances of that
 * type and its subclasses. Lookups are created on demand with parents first, and their indices do
 * not change. Clear empties the arrays but keeps the types.
 */
using System;
using System.Collections.Generic;
public class SubclassStore<T> where T : class
{
    private struct Lookup
    {
        public Type Type;
        public T[] Storage;
        public int Count;
        /// <summary>
        /// Parent is the index of the base type's lookup, or -1 for the root T.
        /// </summary>
        public int Parent;
    }
    private readonly int m_itemCapacity;
    private Lookup[] m_lookups;
    private int m_lookupCount;
    private Dictionary<Type, int> m_index;

    public int TypeCount => m_lookupCount;

    public SubclassStore(int rootCapacity, int itemCapacity, int typeCapacity)
    {
        m_itemCapacity = itemCapacity;
        m_lookups = new Lookup[typeCapacity];
        m_index = new Dictionary<Type, int>(typeCapacity);
        // The root sits at index 0 and has its own capacity, because every element is added there.
        Insert(typeof(T), -1, rootCapacity);
    }
    public void Add(T element)
    {
        var type = element.GetType();
        int index = GetOrCreateIndexInternal(type);
        // For example, with C : B : T, adding a C appends it to the lists for C, B and T, giving
        // three entries.
        while(index >= 0)
        {
            ref var lookup = ref m_lookups[index];
            ArrayHelper.Add(ref lookup.Storage, ref lookup.Count, element);
            index = lookup.Parent;
        }
    }
    public void Clear()
    {
        for (int i = 0; i < m_lookupCount; i++) 
        {
            ref var lookup = ref m_lookups[i];
            // Clearing the slots drops the references while keeping the arrays and lookups for
            // reuse.
            Array.Clear(lookup.Storage, 0, lookup.Count);
            lookup.Count = 0;
        }
    }
    public ArraySlice<T> Get(int typeIndex, out int parentIndex, out Type type)
    {
        var lookup = m_lookups[typeIndex];
        parentIndex = lookup.Parent;
        type = lookup.Type;
        // The slice captures Count at the time of the call, so later adds are not included.
        return new ArraySlice<T>(lookup.Storage, 0, lookup.Count);
    }
    public ArraySlice<T> Get(int typeIndex)
    {
        var lookup = m_lookups[typeIndex];
        return new ArraySlice<T>(lookup.Storage, 0, lookup.Count);
    }
    public ArraySlice<T> Get(Type type)
    {
        if (m_index.TryGetValue(type, out var typeIndex))
        {
            var lookup = m_lookups[typeIndex];
            return new ArraySlice<T>(lookup.Storage, 0, lookup.Count);
        }
        // An unknown type gives an empty slice and creates no lookup.
        return new ArraySlice<T>();
    }
    public int GetOrCreateIndex<U>() where U : T
    {
        return GetOrCreateIndexInternal(typeof(U));
    }
    public int GetOrCreateIndex(Type type)
    {
        if (!type.Is(typeof(T)))
        {
            throw new ArgumentException($"Type must inherited from {typeof(T).Name}");
        }
        return GetOrCreateIndexInternal(type);
    }
    private int GetOrCreateIndexInternal(Type type)
    {
        if (!m_index.TryGetValue(type, out var index))
        {
            // The recursion inserts base types first, so a parent's index is always lower than its
            // child's. It stops at T because the constructor has already registered T.
            return Insert(type, GetOrCreateIndexInternal(type.BaseType), m_itemCapacity);
        }
        return index;
    }
    private int Insert(Type type, int parent, int storageCapacity)
    {
        var lookup = new Lookup()
        {
            Type = type,
            Parent = parent,
            Storage = new T[storageCapacity],
            Count = 0,
        };
        ArrayHelper.Add(ref m_lookups, ref m_lookupCount, lookup);
        // The new lookup's index is its position in m_lookups. Callers only insert after a failed
        // lookup, so the key is always new.
        m_index.Add(type, m_lookupCount - 1);
        return m_lookupCount - 1;
    }
}
