using System;
using System.Collections.Generic;

public struct ObjectTreeBuilder
{
    struct TypeData
    {
        public Type Type;
        public int Offset;
        public int Count;
        public int TotalCount;
        public int SortOrder;
    }
    
    Dictionary<Type, int> m_typeToTypeId;

    Tree m_tree; // Tree structure of type inheritance
    TypeData[] m_typeData; // Type data for each type
    int[] m_objectData; // Per-object sort index. Each index on object in [0, numObjects-1] corresponds to a target sort index.

    public ObjectTreeBuilder(int objectCapacity, int typeCapacity)
    {
        m_typeToTypeId = new Dictionary<Type, int>(typeCapacity);
        m_tree = new Tree(typeCapacity);
        m_typeData = new TypeData[typeCapacity];
        m_objectData = new int[objectCapacity];
    }

    void Clear()
    {
        m_typeToTypeId.Clear();
        m_tree.Clear();
        Array.Clear(m_typeData, 0, m_typeData.Length);
    }

    int AddType(Type type)
    {
        if (m_typeToTypeId.TryGetValue(type, out int typeId))
            return typeId;

        int parentTypeId = AddType(type.BaseType);
        return InsertType(type, parentTypeId);
    }

    int InsertType(Type type, int parentTypeId)
    {
        int typeId = m_tree.AddNode(parentTypeId);
        m_typeToTypeId.Add(type, typeId);

        ArrayHelper.EnsureCapacity(ref m_typeData, typeId + 1);
        m_typeData[typeId].Type = type;
        
        return typeId;
    }

    /// <summary>
    /// Build the tree information about the types of the objects.
    /// Then it calculates an index for each object and populates that index buffer.
    /// The objects need to be sorted by index with type ranges in (type, index) pairs that work with pre-order traversal.
    /// This function also calculates this index pair (type, index) used to access the tree relationship for the type
    /// and the index range for each sorted object.
    /// </summary>
    /// <typeparam name="T">A non-interface type</typeparam>
    /// <param name="data">The objects</param>
    /// <param name="dataCount">The number of objects to handle</param>
    /// <param name="info">The type information (numbers are (offset,count)), the slice ranges in [0,count[</param>
    public void Build<T>(T[] data, int dataCount, ref ObjectTreeInfo[] info, out int infoCount)
    {
        Clear();
        ArrayHelper.EnsureCapacity(ref m_objectData, dataCount);

        // Populate tree
        InsertType(typeof(T), -1);

        for (int i = 0; i < dataCount; i++)
        {
            int typeId = AddType(data[i].GetType());

            m_typeData[typeId].Count++;
            m_objectData[i] = typeId;
        }

        // Calculate type data (count and offsets) in pre-order
        ArrayHelper.EnsureCapacity(ref info, m_tree.Count);
        infoCount = m_tree.Count;

        int offset = 0;
        int sortOrder = 0;
        int node = m_tree.TraversePreOrder();

        while (node >= 0)
        {
            ref TypeData type = ref m_typeData[node];

            type.SortOrder = sortOrder;
            type.Offset = offset;
            type.TotalCount = type.Count;

            offset += type.Count;
            sortOrder++;

            node = m_tree.TraversePreOrder(node);
        }

        // Sum up count in post-order
        node = m_tree.TraversePostOrder();

        while (node > 0)
        {
            int parent = m_tree.GetParent(node);

            m_typeData[parent].TotalCount += m_typeData[node].TotalCount;
            node = m_tree.TraversePostOrder(node);
        }

        // Populate output structure in pre-order
        for (int i = 0; i < m_tree.Count; i++)
        {
            var type = m_typeData[i];

            info[type.SortOrder] = new ObjectTreeInfo
            {
                Type = type.Type,
                Offset = type.Offset,
                Count = type.TotalCount,
            };
        }

        // Populate object data with sorted index
        for (int i = 0; i < dataCount; i++)
            m_objectData[i] = m_typeData[m_objectData[i]].SortOrder;

        // Sort both objects and sort index
        Array.Sort(m_objectData, data, 0, dataCount);
    }
}
