/*
 * Test helpers: an extension copies an ArraySlice into a List so that assertions can use LINQ and
 * Assert.Equal. Empty Definition subclasses stand for items and weapons. A Property subclass gets
 * its type and name from its Create factory and formats values through its type's handler.
 */
using System.Collections.Generic;
using System.Text;
using Rock.Unity;

namespace Rock.Tests
{
    internal static class SliceList
    {
        public static List<T> Items<T>(this ArraySlice<T> slice)
        {
            var list = new List<T>();
            foreach (var item in slice)
                list.Add(item);
            return list;
        }
    }

    public class TestItem : Definition
    {
    }

    public class TestWeapon : TestItem
    {
    }

    /// <summary>A stat as the game's assets define one: a type and a "name: value" text.</summary>
    public class TestProperty : Property
    {
        public PropertyType PropertyType = global::PropertyType.Float;

        public override PropertyType Type => PropertyType;
        public override string Name => name;
        public override string Description => "";

        public override void FormatValue(PropertyStorage value, StringBuilder output)
        {
            Type.Handler.Format(value, name + " = {0}", output);
        }

        /// <summary>
        /// Builds the property from a GUID whose last part is id, so distinct ids give distinct
        /// GUIDs, then sets its name and type.
        /// </summary>
        public static TestProperty Create(uint id, string name, PropertyType type)
        {
            var property = Create<TestProperty>(new GUID(0, 0, 0, id));
            property.name = name;
            property.PropertyType = type;
            return property;
        }
    }
}
