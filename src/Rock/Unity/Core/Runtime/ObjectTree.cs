/*
 * Holds per-type object ranges in pre-order, plus a lookup by Type. Rebuild lets ObjectTreeBuilder
 * sort the objects, fill m_info and grow it if needed, and then indexes each entry by its Type.
 */
using System;
using System.Collections.Generic;

public struct ObjectTree
{
    int m_infoCount; // Number of type info
    ObjectTreeInfo[] m_info; // Type info arranged in pre-order
    Dictionary<Type, ObjectTreeInfo> m_lookup;

    public ArraySlice<ObjectTreeInfo> TypeInfo => new ArraySlice<ObjectTreeInfo>(m_info, 0, m_infoCount);
    public DictionaryReader<Type, ObjectTreeInfo> Lookup => m_lookup;

    public ObjectTree(int typeCapacity)
    {
        m_infoCount = 0;
        m_info = new ObjectTreeInfo[typeCapacity];
        m_lookup = new Dictionary<Type, ObjectTreeInfo>(typeCapacity);
    }

    public void Clear()
    {
        m_infoCount = 0;
        m_lookup.Clear();
    }

    public void Rebuild<T>(T[] objects, int objectCount, ref ObjectTreeBuilder builder)
    {
        // Clearing first drops types that are absent from the new object set.
        m_lookup.Clear();
        builder.Build(objects, objectCount, ref m_info, out m_infoCount);

        for (int i = 0; i < m_infoCount; i++)
        {
            var info = m_info[i];
            m_lookup[info.Type] = info;
        }
    }
}
