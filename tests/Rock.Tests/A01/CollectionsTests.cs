/*
 * Tests the collection helpers. SubclassStore is queried by base type, by subclass and by index.
 * Labels and EnumMask are set and cleared, and their results are checked. DependencyGraph orders
 * items and reports a cycle. The generic enum flag extensions are checked across all four
 * underlying integer widths. Each fact builds its data fresh, so the facts share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Rock.Tests
{
    public class CollectionsTests
    {
        /// <summary>
        /// Shape, Circle, Ring and Square form a small hierarchy, so a query for a base type can be
        /// checked to include its subclasses. Triangle is declared further down and is never added.
        /// </summary>
        class Shape {}
        class Circle : Shape {}
        class Ring : Circle {}
        class Square : Shape {}

        /// <summary>
        /// Last is 31 so that one value lands on the top bit of a 32-bit mask, as the assert of 1u
        /// &lt;&lt; 31 expects.
        /// </summary>
        enum Color { Red, Green, Blue, Last = 31 }

        /// <summary>
        /// Each flags enum puts High in the top bit of its underlying type. CheckFlags therefore
        /// covers the highest bit at 8, 16, 32 and 64 bits.
        /// </summary>
        [Flags] enum Byte8 : byte { Low = 1, High = 0x80 }
        [Flags] enum Short16 : ushort { Low = 1, High = 0x8000 }
        [Flags] enum Int32Flags : uint { Low = 1, High = 0x80000000 }
        [Flags] enum Long64 : ulong { Low = 1, High = 0x8000000000000000 }

        [Fact]
        public void SubclassStoreGetsATypeWithItsSubclasses()
        {
            var store = new SubclassStore<Shape>(1, 1, 1);
            Shape circle = new Circle(), ring = new Ring(), square = new Square();
            store.Add(circle);
            store.Add(ring);
            store.Add(square);

            // Asking for Circle returns circle and ring in the order they were added, and leaves
            // out square, which is a sibling type.
            Assert.Equal(new[] { circle, ring }, store.Get(typeof(Circle)).Items());
            Assert.Equal(new[] { circle, ring, square }, store.Get(typeof(Shape)).Items());
            // An index from GetOrCreateIndex works in place of a Type, and the Ring query holds
            // only ring.
            Assert.Equal(new[] { ring }, store.Get(store.GetOrCreateIndex<Ring>()).Items());
            // A type that was never added gives an empty result instead of an error.
            Assert.Empty(store.Get(typeof(Triangle)).Items());

            store.Clear();
            Assert.Empty(store.Get(typeof(Shape)).Items());
        }

        class Triangle : Shape {}

        [Fact]
        public void SubclassStoreRejectsAForeignType()
        {
            var store = new SubclassStore<Shape>(1, 1, 1);

            // string does not derive from Shape, so asking for its index throws ArgumentException.
            Assert.Throws<ArgumentException>(() => store.GetOrCreateIndex(typeof(string)));
        }

        [Fact]
        public void LabelsAreSetOnceAndClearedOnce()
        {
            string[] labels = { "a" };

            // SetLabel returns true only when it changes the array. Adding a label that is already
            // there, or removing one that is gone, returns false.
            Assert.True(Labels.SetLabel(ref labels, "b", true));
            Assert.False(Labels.SetLabel(ref labels, "b", true));
            Assert.True(Labels.SetLabel(ref labels, "a", false));
            Assert.False(Labels.SetLabel(ref labels, "a", false));

            Assert.Equal(new[] { "b" }, labels);
            Assert.True(Labels.Contains(labels, "b"));
            // Lookup is case-sensitive: "B" is not found and gives -1.
            Assert.Equal(-1, Labels.GetLabelIndex(labels, "B"));
        }

        [Fact]
        public void DependencyGraphResolvesDependenciesFirstByIndex()
        {
            var graph = new DependencyGraph(1, 1);
            // Each AddDependency attaches to the item added last, as the arrow comments record.
            graph.AddItem();          // 0 -> 3, 2
            graph.AddDependency(3);
            graph.AddDependency(2);
            graph.AddItem();          // 1
            graph.AddItem();          // 2 -> 1
            graph.AddDependency(1);
            graph.AddItem();          // 3
            var broken = new List<int>();

            graph.SortDependencies();
            int[] order = graph.Resolve(broken);

            // After SortDependencies, item 0 needs 2 and then 3. Resolving 2 first pulls in 1,
            // which gives 1 and 2, then 3, and 0 comes last, after all its dependencies.
            Assert.Equal(new[] { 1, 2, 3, 0 }, order);
            Assert.Empty(broken);
        }

        [Fact]
        public void DependencyGraphCutsAndReportsACycle()
        {
            var graph = new DependencyGraph(2, 2);
            graph.AddItem();          // 0 -> 1
            graph.AddDependency(1);
            graph.AddItem();          // 1 -> 0
            graph.AddDependency(0);
            graph.AddItem();          // 2
            var broken = new List<int>();

            // Items 0 and 1 depend on each other. Resolve must still emit each item once and put 2
            // last, and it lists in broken only members of the cycle.
            int[] order = graph.Resolve(broken);

            Assert.Equal(new[] { 0, 1, 2 }, order.OrderBy(i => i));
            Assert.Equal(2, order[2]);
            Assert.NotEmpty(broken);
            Assert.All(broken, i => Assert.InRange(i, 0, 1));
        }

        [Fact]
        public void EnumMaskSetsAndClearsValueBits()
        {
            var mask = new EnumMask<Color>();

            mask.Set(Color.Blue);
            mask.Set(Color.Last, true);
            mask.Set(Color.Red, true);
            mask.Set(Color.Red, false);

            // Blue is 2 and Last is 31, so the mask is bit 2 plus bit 31. Red was set and then
            // cleared, so bit 0 is off.
            Assert.Equal((1u << 2) | (1u << 31), mask.Mask);
            Assert.True(mask.IsSet(Color.Last));
            Assert.False(mask.IsSet(Color.Red));
            mask.Clear(Color.Blue);
            Assert.False(mask.IsSet(Color.Blue));
            Assert.True(EnumMask<Color>.All.IsSet(Color.Green));
        }

        /// <summary>
        /// With Byte8, low is 0x01 and high is 0x80. both is 0x81, clearing high leaves 0x01, and
        /// ToUInt64 gives 129, which ToEnum turns back into both.
        /// </summary>
        static void CheckFlags<T>(T low, T high) where T : unmanaged, Enum
        {
            T both = low.SetFlags(high);

            Assert.True(both.HasFlags(high));
            Assert.False(low.HasFlags(high));
            Assert.Equal(both, low.SetFlags(high, true));
            Assert.Equal(high, both.SetFlags(low, false));
            Assert.Equal(low, both.ClearFlags(high));
            Assert.Equal(Convert.ToUInt64(both), both.ToUInt64());
            Assert.Equal(both, EnumExtensions.ToEnum<T>(both.ToUInt64()));
        }

        [Fact]
        public void EnumFlagOpsWorkForEveryEnumSize()
        {
            // The four calls cover byte, ushort, uint and ulong enums.
            CheckFlags(Byte8.Low, Byte8.High);
            CheckFlags(Short16.Low, Short16.High);
            CheckFlags(Int32Flags.Low, Int32Flags.High);
            CheckFlags(Long64.Low, Long64.High);
        }
    }
}
