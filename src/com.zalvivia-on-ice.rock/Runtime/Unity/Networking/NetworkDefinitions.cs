/*
 * Numbers every Definition and Property in the runtime asset database by sorting them with a fixed
 * comparer and counting from 1. This lets peers holding the same assets agree on ids. Both tables
 * are filled once, when NetworkDefinitions is constructed. On the wire, id 0 stands for null.
 */
using System.Collections.Generic;
using Rock.Unity;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Network ids of the Definitions and Properties in <see cref="RuntimeAssetDatabase"/>, numbered alike on every peer
/// (sorted by AssetId). Rebuilt through <see cref="RuntimeAssetCache{T}"/> whenever the database changes.
/// </summary>
public class NetworkDefinitions
{
    public readonly Table<Definition> Definitions = new Table<Definition>(RuntimeAssetDatabase.Get<Definition>(), DefinitionComparer.Instance);
    public readonly Table<Property> Properties = new Table<Property>(RuntimeAssetDatabase.Get<Property>(), PropertyComparer.Instance);

    public class Table<T> where T : Definition
    {
        private readonly List<T> m_items = new List<T>();
        private readonly Dictionary<T, uint> m_ids = new Dictionary<T, uint>();

        public Table(ArraySlice<T> items, IComparer<T> comparer)
        {
            foreach (var item in items)
                m_items.Add(item);

            // Sorting before numbering makes ids independent of database order. For example, items
            // sorted as [A, B, C] get ids 1, 2 and 3.
            m_items.Sort(comparer);
            for (int i = 0; i < m_items.Count; i++)
                m_ids[m_items[i]] = (uint)i + 1;
        }

        public bool TryGet(T item, out NetworkAssetId id)
        {
            var found = m_ids.TryGetValue(item, out var value);
            id = new NetworkAssetId(value);
            return found;
        }

        public void Serialize(NetworkWriter writer, T item)
        {
            uint id = 0;
            // A null item, or one missing from the table, is written as 0, which Deserialize reads
            // back as null.
            if (item != null && !m_ids.TryGetValue(item, out id))
                Debug.LogError($"Cannot serialize {item.name}, it's not in NetworkDefinitions");

            writer.WritePackedUInt32(id);
        }

        public T Deserialize(NetworkReader reader)
        {
            return Deserialize(new NetworkAssetId(reader.ReadPackedUInt32()));
        }

        public T Deserialize(NetworkAssetId id)
        {
            // Id 0 and ids past the last item both read as null rather than throwing.
            if (id.Value == 0 || id.Value > m_items.Count)
                return null;

            return m_items[(int)id.Value - 1];
        }
    }
}
