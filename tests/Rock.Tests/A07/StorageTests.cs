/*
 * Tests the handle-based containers. RemapTable maps stable handles to dense slots: removal moves
 * the last slot into the gap, and handles whose index was reused or cleared are rejected. Storage
 * pairs the table with a backing array, and DeferredStorage queues operations until Apply. The
 * remaining tests cover helper extensions on NativeArray, NativeList, NativeStream and
 * GraphicsBuffer.
 */
using System;
using System.IO;
using Unity.Collections;
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class StorageTests
    {
        [Fact]
        public void RemapTableSwapsTheLastSlotBackAndRejectsStaleHandles()
        {
            // Capacity 2 with three adds, so the table and storage must grow.
            var table = new RemapTable(2);
            var storage = new NativeArrayStorage<int>(2);
            var a = table.Add(ref storage, 10);
            table.Add(ref storage, 20);
            var c = table.Add(ref storage, 30);
            Assert.Equal(new[] { 10, 20, 30 }, storage.Data.AsSpan(0, 3).ToArray());

            // Removing a from slot 0 moves the last item, c's 30, into slot 0, and a becomes
            // stale.
            table.Remove(ref storage, a);
            Assert.Equal(2, table.Count);
            Assert.Equal(0, table.GetSlot(c));
            Assert.Equal(30, storage.Data[0]);
            Assert.False(table.Contains(a));
            Assert.Equal(-1, table.GetSlot(a));
            Assert.False(table.Remove(a, out _, out _));

            // d reuses a's index but takes the last slot, 2, and the old handle a is still
            // rejected.
            var d = table.Add(ref storage, 40);
            Assert.Equal(a.Index, d.Index);
            Assert.Equal(2, table.GetSlot(d));

            var error = new StringWriter();
            var previous = Console.Error;
            Console.SetError(error);
            // An update through the stale handle writes nothing and reports "Invalid slot" on
            // Console.Error, which is captured and then restored.
            table.Update(ref storage, a, 99);
            Console.SetError(previous);
            Assert.Contains("Invalid slot", error.ToString());
            Assert.Equal(new[] { 30, 20, 40 }, storage.Data.AsSpan(0, 3).ToArray());

            table.Clear();
            Assert.Equal(0, table.Count);
            // After Clear, the first add gets index 0 and slot 0 again.
            Assert.Equal((0, 0), (table.Add(out int slot).Index, slot));
        }

        [Fact]
        public void HandlesFromBeforeAClearAreRejectedOnceTheirIndexIsReused()
        {
            var table = new RemapTable(2);
            var old = table.Add(out _);

            table.Clear();
            // The same index comes back after Clear, yet the handle from before must not match it.
            var added = table.Add(out _);

            Assert.Equal(old.Index, added.Index);
            Assert.False(table.Contains(old));
            Assert.False(table.Remove(old, out _, out _));
            Assert.Equal(1, table.Count);
        }

        [Fact]
        public void AllocatedHandleGetsItsSlotOnAddAndFailsOnceItsIndexIsReused()
        {
            var table = new RemapTable(4);
            var storage = new NativeArrayStorage<int>(4);
            // AllocateHandle reserves a handle without a slot, so it is not contained until an Add
            // gives it one.
            var handle = table.AllocateHandle();
            Assert.False(table.Contains(handle));

            table.Add(ref storage, handle, 5);
            Assert.Equal(0, table.GetSlot(handle));
            table.Remove(ref storage, handle);
            table.Add(ref storage, 6);

            // After removal, the new add reuses the handle's index, so adding with the old handle
            // throws.
            Assert.Throws<InvalidOperationException>(() => table.Add(handle, out _));
        }

        [Fact]
        public void StorageKeepsItsItemsDenseBehindHandles()
        {
            var storage = new Storage<NativeArrayStorage<int>, int>(new NativeArrayStorage<int>(4));
            var a = storage.Add(1);
            var b = storage.Add(2);

            storage.Update(b, 5);
            // Removing a moves b from slot 1 into slot 0 along with its updated value 5.
            storage.Remove(a);

            Assert.Equal(1, storage.Count);
            Assert.Equal(0, storage.GetSlot(b));
            Assert.Equal(5, storage.Data.Data[0]);
            Assert.False(storage.TryGetSlot(a, out _));
        }

        [Fact]
        public void DeferredStorageReplaysItsQueueOnApply()
        {
            var storage = new DeferredStorage<NativeArrayStorage<int>, int>(new NativeArrayStorage<int>(2), 4);
            // Nothing reaches the table before Apply: five operations are queued (three adds, one
            // update, one remove), Count stays 0 and b has no slot.
            var a = storage.Add(1);
            var b = storage.Add(2);
            var c = storage.Add(3);
            storage.Update(c, 7);
            storage.Remove(a);
            Assert.Equal(0, storage.Count);
            Assert.Equal(5, storage.QueueSize);
            Assert.Equal(-1, storage.GetSlot(b));

            // The queue replays in order: a, b and c are added, c becomes 7, and removing a moves
            // c into slot 0, giving [7, 2].
            storage.Apply();

            Assert.Equal(0, storage.QueueSize);
            Assert.Equal(2, storage.Count);
            Assert.Equal(0, storage.GetSlot(c));
            Assert.Equal(new[] { 7, 2 }, storage.Data.Data.AsSpan(0, 2).ToArray());
        }

        [Fact]
        public void NativeArrayHelpersGrowClearAndSlice()
        {
            var chars = new NativeArray<char>(2, Allocator.Temp);
            chars[0] = 'o';
            chars[1] = 'k';
            Assert.Equal("ok", chars.CreateString());

            var array = new NativeArray<int>(3, Allocator.Persistent);
            array.AsSpan().Fill(4);
            // Resize keeps the existing elements and zeroes the new ones. Clear(2) zeroes the
            // first two, and Clear() zeroes all of them.
            array.Resize(5, Allocator.Persistent);
            Assert.Equal(new[] { 4, 4, 4, 0, 0 }, array.AsReadOnlySpan(0, 5).ToArray());
            array.Clear(2);
            Assert.Equal(new[] { 0, 0, 4, 0, 0 }, array.AsSpan(0, 5).ToArray());
            array.Clear();
            Assert.Equal(new int[5], array.AsSpan(0, 5).ToArray());

            var list = new NativeList<int>(4, Allocator.Temp);
            // The parallel writer appends within the existing capacity of 4, in call order.
            var writer = list.AsParallelWriter();
            writer.AddNoResize(8);
            writer.AddNoResize(9);
            Assert.Equal(new[] { 8, 9 }, list.AsReadOnlySpan().ToArray());
            Assert.Equal(new[] { 9 }, list.AsSpan(1, 1).ToArray());
        }

        [Fact]
        public void NativeStreamTuplesReadBackInOrder()
        {
            var stream = new NativeStream(1, Allocator.Temp);
            var writer = stream.AsWriter();
            writer.BeginForEachIndex(0);
            writer.Write(1, 2.5f);
            writer.Write((byte)3, 4L, 'x');

            var reader = stream.AsReader();
            // BeginForEachIndex returns 2, one per Write call, even though the calls wrote two and
            // three values.
            Assert.Equal(2, reader.BeginForEachIndex(0));
            reader.Read(out int a, out float b);
            reader.Read(out byte c, out long d, out char e);

            Assert.Equal((1, 2.5f, (byte)3, 4L, 'x'), (a, b, c, d, e));
        }

        [Fact]
        public void GraphicsBufferTakesOneStruct()
        {
            // One 12-byte element, the size of a Vector3, which SetData fills from a single
            // struct.
            var buffer = new GraphicsBuffer(GraphicsBuffer.Target.Structured, 1, 12);

            buffer.SetData(new Vector3(1, 2, 3));

            var data = new Vector3[1];
            buffer.GetData(data);
            Assert.Equal(new Vector3(1, 2, 3), data[0]);
        }
    }
}
