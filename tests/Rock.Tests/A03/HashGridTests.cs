/*
 * Checks HashGrid, which buckets items by the cube cell their position falls in. Box queries
 * collect items from the cells a box covers, removal needs a position in the item's own cell, and
 * a cell whose last item leaves is dropped from the key set.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class HashGridTests
    {
        [Fact]
        public void ItemsAreBucketedIntoCubicCellsAndFoundByBox()
        {
            var grid = new HashGrid<string>(2, 4, 4);
            grid.Add(new Vector3(0.5f, 0.5f, 0.5f), "a");
            grid.Add(new Vector3(1.9f, 0, 0), "b");
            grid.Add(new Vector3(-0.1f, 0, 0), "c");
            grid.Add(new Vector3(10, 10, 10), "far");

            Assert.Equal(4, grid.Count);
            // Four items share three keys: "a" and "b" both fall in cell (0,0,0), "c" in (-1,0,0)
            // and "far" in its own cell.
            Assert.Equal(3, grid.KeyCount);
            // With cells 2 units wide, x = -0.1 rounds down into cell -1, while x = 1.9 still
            // falls in cell 0.
            Assert.Equal(new Vector3I(-1, 0, 0), grid.GetCell(new Vector3(-0.1f, 0, 0)));

            var found = new List<string>();
            // The box from -1 to 1 reaches cells 0 and -1 on each axis, so it finds "a", "b" and
            // "c" but not "far".
            grid.Get(new Vector3(-1, -1, -1), new Vector3(1, 1, 1), found);
            found.Sort();
            Assert.Equal(new[] { "a", "b", "c" }, found);

            Assert.True(grid.TryGetCell(new Vector3I(0, 0, 0), out var cell));
            var inCell = new List<string>();
            foreach (var item in cell)
            {
                inCell.Add(item);
            }
            Assert.Equal(new[] { "a", "b" }, inCell);
        }

        [Fact]
        public void RemoveNeedsTheItemsCellAndClearEmptiesTheGrid()
        {
            var grid = new HashGrid<string>(2, 4, 4);
            grid.Add(new Vector3(1, 1, 1), "a");

            // Position (3,1,1) is in cell (1,0,0), so the item is not found. Position (1.5,0,0)
            // shares cell (0,0,0) with the position used to add "a", so the removal succeeds even
            // though the coordinates differ.
            Assert.False(grid.Remove(new Vector3(3, 1, 1), "a"));
            Assert.True(grid.Remove(new Vector3(1.5f, 0, 0), "a"));
            Assert.Equal(0, grid.Count);
            // Once its only item is removed, the cell is no longer found.
            Assert.False(grid.TryGetCell(new Vector3I(0, 0, 0), out _));

            grid.Add(new Vector3(1, 1, 1), "b");
            grid.Clear();
            Assert.Equal(0, grid.KeyCount);
        }
    }
}
