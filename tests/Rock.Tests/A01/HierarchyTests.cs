/*
 * Tests the hierarchy walkers over a small GameObject tree, and ObjectTree.Rebuild. Rebuild
 * reorders an array in place so that each type and its subclasses fill one contiguous range, which
 * Lookup reports as an offset and a count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class HierarchyTests
    {
        class Animal {}
        class Dog : Animal {}
        class Puppy : Dog {}
        class Cat : Animal {}

        [Fact]
        public void EnumeratorsWalkAncestorsAndChildren()
        {
            Host.Reset();
            var root = new GameObject("root");
            var a = new GameObject("a");
            var b = new GameObject("b");
            var a1 = new GameObject("a1");
            a.transform.SetParent(root.transform);
            b.transform.SetParent(root.transform);
            a1.transform.SetParent(a.transform);
            var collider = b.AddComponent<Collider>();

            // The ancestor walk starts at the object itself and climbs to the root.
            Assert.Equal(new[] { "a1", "a", "root" }, new AncestorEnumerator(a1).Select(t => t.name));
            // Children come in SetParent order, and ReverseChildEnumerator yields them backwards.
            Assert.Equal(new[] { "a", "b" }, root.transform.GetChildren().Select(t => t.name));
            Assert.Equal(new[] { "b", "a" }, new ReverseChildEnumerator(root.transform).Select(t => t.name));
            // Only b carries a Collider, so the search through the children finds that one
            // component.
            Assert.Equal(new[] { collider }, new ChildComponentEnumerator<Collider>(root.transform).ToArray());
        }

        [Fact]
        public void ObjectTreeSortsEachTypeWithItsSubclassesIntoOneRange()
        {
            Animal[] objects = { new Puppy(), new Cat(), new Dog(), new Animal(), new Dog() };
            var tree = new ObjectTree(2);
            var builder = new ObjectTreeBuilder(2, 2);

            tree.Rebuild(objects, objects.Length, ref builder);

            var types = new List<Type>();
            foreach (var info in tree.TypeInfo)
            {
                types.Add(info.Type);
            }
            // TypeInfo lists types depth first: Animal, then Dog followed by its subclass Puppy,
            // then Cat.
            Assert.Equal(new[] { typeof(Animal), typeof(Dog), typeof(Puppy), typeof(Cat) }, types);
            // Animal covers all 5 objects. Dog covers indexes 1 to 3: the two Dogs and the Puppy,
            // which Rebuild moved to 3. Cat is alone at 4.
            Assert.Equal((0, 5), Range(tree, typeof(Animal)));
            Assert.Equal((1, 3), Range(tree, typeof(Dog)));
            Assert.Equal((4, 1), Range(tree, typeof(Cat)));
            Assert.IsType<Animal>(objects[0]);
            Assert.All(objects.Skip(1).Take(3), o => Assert.IsAssignableFrom<Dog>(o));
            Assert.IsType<Puppy>(objects[3]);
            Assert.IsType<Cat>(objects[4]);
        }

        /// <summary>
        /// Fails the test if the type is missing from Lookup. Otherwise it returns the type's
        /// offset and count.
        /// </summary>
        static (int, int) Range(ObjectTree tree, Type type)
        {
            Assert.True(tree.Lookup.TryGetValue(type, out var info));
            return (info.Offset, info.Count);
        }
    }
}
