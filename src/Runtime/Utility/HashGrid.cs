/*
 * Buckets items into integer cells of a uniform 3D grid, so region queries only visit nearby
 * cells. A position maps to a cell by dividing by CellSize and passing the result to
 * Vector3I.Floor. Each cell key maps to a list of items in a MultiDictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rock
{
    /// <summary>
    /// Collection of items bucketed into the cells of a 3D grid.
    /// </summary>
    public class HashGrid<T>
    {
        public readonly float CellSize;

        private readonly MultiDictionary<Vector3I, T> m_lookup;

        public int Count => m_lookup.Count;
        public int KeyCount => m_lookup.KeyCount;
        public MultiDictionary<Vector3I, T>.Reader Cells => m_lookup;

        public HashGrid(float cellSize, int defaultGridCapacity, int defaultValueCapacity)
        {
            this.CellSize = cellSize;
            this.m_lookup = new MultiDictionary<Vector3I, T>(defaultGridCapacity, defaultValueCapacity);
        }

        public void Add(Vector3 position, T item)
        {
            m_lookup.Add(GetCell(position), item);
        }

        /// <summary>
        /// The position must fall in the same cell used by Add. An item that has moved cells since
        /// then will not be found from its new position.
        /// </summary>
        public bool Remove(Vector3 position, T item)
        {
            return m_lookup.Remove(GetCell(position), item);
        }

        public void Clear()
        {
            m_lookup.Clear();
        }

        public bool TryGetCell(Vector3I cell, out MultiDictionary<Vector3I, T>.ValueList valueList)
        {
            // Initialized because TryGetValues takes the list by ref.
            valueList = default(MultiDictionary<Vector3I, T>.ValueList);
            return m_lookup.TryGetValues(cell, ref valueList);
        }

        public Vector3I GetCell(Vector3 position)
        {
            return Vector3I.Floor(position / CellSize);
        }

        /// <summary>
        /// Visits every cell from minCell to maxCell, inclusive on each axis, and adds whole cells.
        /// Items near the edges may lie outside the exact box. results is appended to, not cleared,
        /// and no cells are visited on an axis where min is greater than max.
        /// </summary>
        public void Get(Vector3 minWorldPosition, Vector3 maxWorldPosition, List<T> results)
        {
            Vector3I minCell = GetCell(minWorldPosition);
            Vector3I maxCell = GetCell(maxWorldPosition);
            MultiDictionary<Vector3I, T>.ValueList values = default(MultiDictionary<Vector3I, T>.ValueList);
            for (int x = minCell.x; x <= maxCell.x; x++)
            {
                for (int y = minCell.y; y <= maxCell.y; y++)
                {
                    for (int z = minCell.z; z <= maxCell.z; z++)
                    {
                        Vector3I cell = new Vector3I(x, y, z);
                        if (m_lookup.TryGetValues(cell, ref values))
                        {
                            foreach (var v in values)
                            {
                                results.Add(v);
                            }
                        }
                    }
                }
            }
        }
    }
}
