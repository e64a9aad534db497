using System;
using System.Collections.Generic;

/// <summary>
/// Each item owns a contiguous slice (Offset, Count) of m_dependencies. Dependencies must therefore
/// be added right after their item and before the next AddItem. Because this is a struct, each copy
/// keeps its own counts.
/// </summary>
public struct DependencyGraph {
    private DependencyInfo[] m_items;
    private int[] m_dependencies;

    private int m_count;
    private int m_dependencyCount;

    public int Count {
        get { return m_count; }
    }

    public int DependencyCount {
        get { return m_dependencyCount; }
    }

    public DependencyGraph(int itemCapacity, int dependencyCapacity) {
        m_count = 0;
        m_dependencyCount = 0;
        m_items = new DependencyInfo[itemCapacity];
        m_dependencies = new int[dependencyCapacity];
    }

    /// <summary>
    /// The new slice starts where existing dependencies end. For example, with 5 dependencies
    /// already added the item gets Offset 5 and Count 0.
    /// </summary>
    public void AddItem() {
        DependencyInfo info = new DependencyInfo() {
            Offset = m_dependencyCount,
            Count = 0
        };
        ArrayHelper.Add(ref m_items, ref m_count, info);
    }

    /// <summary>
    /// Appends to the most recently added item. Calling this before any AddItem indexes m_items[-1]
    /// and throws. index must be a valid item index by the time Resolve runs, since Resolve reads
    /// m_items[index].
    /// </summary>
    public void AddDependency(int index) {
        ArrayHelper.Add(ref m_dependencies, ref m_dependencyCount, index);
        m_items[m_count - 1].Count++;
    }

    /// <summary>
    /// This has a number of important requirements:
    /// 
    /// 1) Items are processed in a strict order, items with the earliest dependencies come first.
    ///    For example if we have items A, B, and C.
    /// 
    ///    B depends on A and C. C depends on A. A depends on nothing.
    /// 
    ///    Thus processing order is A, C, B.
    /// 
    /// 2) If there are multiple processing orders possible, the order must be deterministic and
    ///    based on indices (ergo the ordering must not be affected by additional graph info).
    /// 
    ///    So, if there are two possible correct processing orders, eg. A then B, or B then A,
    ///    the one with the lowest starting index MUST be the chosen order.
    /// 
    ///    For example if the dependencies are as follows:
    ///    
    /// [0] -> [3]
    /// [1] -> [2]
    /// [2] -> []
    /// [3] -> [2]
    /// [4] -> [2] [5]
    /// [5] -> []
    /// 
    ///    The processing order must be [2], [5], [0], [3], [1], [4]
    ///    
    ///    This means that when walking the tree it's important to keep in mind the index
    ///    of each source node.
    ///    
    ///    To achieve the determinism the easiest way would be to make sure that
    ///    the dependency indices are sorted for each item.
    ///
    /// If there are cycles, in this step we treat them as if they will be processed serially in the order of dependencies.
    /// </summary>
    public void SortDependencies() {
        for (int i = 0; i < m_count; i++) {
            var item = m_items[i];
            if (item.Count > 0) {
                // Sorts each slice in ascending order in place. Resolve pushes a slice in reverse,
                // so the lowest index is walked first, which gives the deterministic order. Slices
                // never overlap because each one starts where the previous one ended.
                Array.Sort(m_dependencies, item.Offset, item.Count);
            }
        }
    }

    /// <summary>
    /// Resolves the dependency graph into an ordered sequence of indices based on the dependencies of each item.
    /// </summary>
    /// <param name="brokenCycles">
    /// An optional argument that accepts a list. If a cycle is detected during resolution, the first item
    /// in the cycle is added to the list and the second time it would be added to the result it's ignored instead.
    /// So in essence, if your result list is as follows:
    /// 
    /// A -> B -> C -> A -> B
    /// 
    /// Then C, A, and B will all be added to the brokenCycles list.
    /// </param>
    /// <returns>The processing graph as an array of sorted item indices.</returns>
    public int[] Resolve(List<int> brokenCycles) {
        // One slot per item. Resolve writes each index at most once.
        int[] result = new int[m_count];
        Resolve(result, brokenCycles);
        return result;
    }

    /// <summary>
    /// Resolves the dependency graph into an ordered sequence of indices based on the dependencies of each item.
    /// </summary>
    /// <param name="result">
    /// The target array onto which to write the resolved graph. Must have room for all items.
    /// </param>
    /// <param name="brokenCycles">
    /// An optional argument that accepts a list. If a cycle is detected during resolution, the first item
    /// in the cycle is added to the list and the second time it would be added to the result it's ignored instead.
    /// So in essence, if your result list is as follows:
    /// 
    /// A -> B -> C -> A -> B
    /// 
    /// Then C, A, and B will all be added to the brokenCycles list.
    /// </param>
    public void Resolve(int[] result, List<int> brokenCycles) {
        int rCount = 0;

        // Step 1. Descend-A
        //
        // This means starting at the item with the smallest set of dependencies,
        // and walking the graph until we encounter the final items in the processing graph.
        //
        // The type of algorithm used here is a post-order depth-first tree traversal.

        // Technically we should need as many positions in the stack as there are dependencies.
        Stack<(int Index, bool visited)> stack = new Stack<(int Index, bool visited)>(m_dependencyCount);

        // First prime the stack with all of the items we will start walking the dependency tree with.
        // In this step we can add the items in opposite order so when we unwrap them in stack fashion
        // they appear in normal array order.
        for (int i = m_count - 1; i >= 0; i--) {
            // Pushed in reverse so item 0 is popped first.
            stack.Push((i, false));
        }

        // The stack for tracking where we are in a cycle.
        Stack<int> cycleStack = new Stack<int>();

        // We have a hashset because it will be larger than our "visited" array in the case of multiple cycles.
        // For example if we have the following chain:
        //
        // A -> B -> C -> A
        //       |
        //       \ -> D -> B
        //
        // Technically B would be visited twice.
        //
        // We still need an array to track the result because it's allocated by the user, and we join arrays at the end.
        HashSet<int> currentCycle = new HashSet<int>();

        while (stack.TryPop(out var item)) {
            // Skip items that have already been processed and added.
            if (Array.IndexOf(result, item.Index, 0, rCount) >= 0) {
                continue;
            }

            // Second time we've encountered an item, meaning we've processed its descendants.
            if (item.visited) {
                // Matches the push made when this item was first expanded, so the top of
                // cycleStack is always the item currently being expanded.
                cycleStack.Pop();
                currentCycle.Remove(item.Index);
                // Written only after all of its dependencies, which is the post-order guarantee.
                result[rCount++] = item.Index;
            } else {
                // New item possibly part of a cycle.
                if (currentCycle.Add(item.Index)) {
                    // This item is not part of a cycle, we can examine its dependencies.
                    cycleStack.Push(item.Index);

                    // When we return to this item second time it means we've gone through
                    // its dependencies.
                    stack.Push((item.Index, true));
                
                    DependencyInfo info = m_items[item.Index];
                    // Reverse push so the lowest dependency index pops first, relying on
                    // SortDependencies.
                    for (int i = info.Count - 1; i >= 0; i--) {
                        int index = m_dependencies[info.Offset + i];
                        stack.Push((index, false));
                    }
                } else {
                    // We've ran into the same item which is already in the list of items in the currently processed
                    // cycle meaning that we have a cycle!
                    // We will not treat the item as part of the cycle again. As we do not push it back onto the
                    // stack. We just list it as broken cycles if a list was supplied.
                    brokenCycles?.Add(cycleStack.Peek());
                }
            }
        }
    }

    public struct DependencyInfo {
        public int Offset;
        public int Count;
    }
}
