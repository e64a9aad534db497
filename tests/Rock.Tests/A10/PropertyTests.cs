/*
 * Tests the property system. It covers PropertySet keeping items sorted and converting values on
 * set, read-only PropertySetReader views, PropertyType lookup by name and metadata, and
 * PropertyValue conversions between handlers. It also covers handler formatting, handler network
 * round trips, PropertyItem equality and stat values, and hashing. xUnit builds a new instance for
 * each test, so the constructor resets Host and makes fresh properties with ids 2, 1 and 3 every
 * time.
 */
using System;
using System.Text;
using Rock.Unity;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Rock.Tests
{
    public class PropertyTests
    {
        readonly TestProperty Damage, Level, Tint;

        public PropertyTests()
        {
            Host.Reset();
            Damage = TestProperty.Create(2, "Damage", PropertyType.Float);
            Level = TestProperty.Create(1, "Level", PropertyType.Int);
            Tint = TestProperty.Create(3, "Tint", PropertyType.Color);
        }

        [Fact]
        public void PropertySetKeepsItemsSortedConvertsOnSetAndGivesNullForMissing()
        {
            var set = new PropertySet();
            // Items are added as Tint, Damage and Level but are kept sorted by property id: Level
            // (1), Damage (2), Tint (3).
            set[Tint] = PropertyValue.Create(Color.white, PropertyType.Color);
            // An int set on a Float property is converted to the property's type; the 2.5f set
            // below then replaces it.
            set[Damage] = 7;
            // The string "3" is converted to Int 3 when set.
            set.Set(new PropertyItem(Level, "3"));
            set[Damage] = 2.5f;

            Assert.Equal(new Property[] { Level, Damage, Tint }, new[] { set.Items[0].Property, set.Items[1].Property, set.Items[2].Property });
            Assert.Equal(2.5f, set[Damage].Float);
            Assert.Equal(3, set.Get("Level", PropertyType.Int));
            Assert.True(set.TryGet("Tint", out var tint) && tint.Color == Color.white);
            Assert.True(set.Remove(Level));
            Assert.False(set.Contains(Level));
            // A removed or missing property reads as PropertyValue.Null, which gives 0 as an Int.
            // The typed Get with a fallback returns the fallback, here -1.
            Assert.True(set[Level].IsNull);
            Assert.Equal(0, set[Level].Int);
            Assert.True(set[Level] == PropertyValue.Null);
            Assert.Equal(-1f, set.Get(Level, PropertyType.Float, -1f));

            var reader = new PropertySetReader(set);
            // Clone gives an independent copy: it matches at first, and changing the copy does not
            // change the reader's set.
            var copy = reader.Clone();
            Assert.True(reader.Matches(copy));
            copy[Damage] = 1f;
            Assert.False(reader.Matches(copy));
            // A default reader reads Null and clones to null instead of throwing.
            Assert.True(default(PropertySetReader)[Damage].IsNull);
            Assert.Null(default(PropertySetReader).Clone());

            // A deserialized list in the wrong order is sorted again by OnAfterDeserialize, so
            // Level comes before Tint.
            var loaded = new PropertySet().Set("m_properties", new System.Collections.Generic.List<PropertyItem> { new PropertyItem(Tint, 0), new PropertyItem(Level, 1) });
            ((ISerializationCallbackReceiver)loaded).OnAfterDeserialize();
            Assert.Equal(Level, loaded.Items[0].Property);
        }

        [Fact]
        public void PropertyTypesAreFoundByNameAndRestoreTheirHandlerAfterLoading()
        {
            // The custom type reuses the Float handler. Its metadata entry named Internal marks
            // properties of this type as internal.
            var custom = PropertyType.Create("Percent", PropertyType.Float.Handler, new[] { new MetaData { Name = "Internal", Value = "yes" } });
            var hidden = TestProperty.Create(9, "Hidden", custom);
            // The type is built through its non-public constructor with only its name set. After
            // deserializing, it looks up the handler for "Color" by that name.
            var loaded = (PropertyType)Activator.CreateInstance(typeof(PropertyType), true);
            loaded.Set("m_name", "Color");
            ((ISerializationCallbackReceiver)loaded).OnAfterDeserialize();

            Assert.Same(PropertyType.Int.Type, PropertyType.Get("Int"));
            // Unknown and null names both resolve to the Null type rather than failing.
            Assert.Same(PropertyType.Null, PropertyType.Get("Unknown"));
            Assert.Same(PropertyType.Null, PropertyType.Get(null));
            Assert.Same(PropertyType.Color.Handler, loaded.Handler);
            // Metadata names are matched regardless of letter case, and a missing entry gives
            // null.
            Assert.True(custom.HasMetaData("internal"));
            Assert.Equal("yes", custom.GetMetaData("INTERNAL"));
            Assert.Null(custom.GetMetaData("Other"));
            Assert.True(hidden.IsInternal);
            Assert.False(Damage.IsInternal);
        }

        [Fact]
        public void ValuesConvertBetweenHandlersThroughTheirConverters()
        {
            // Converting a float to an int drops the fraction, so 3.9 becomes 3. Any non-zero
            // number converts to true.
            Assert.Equal(3, ((PropertyValue)3.9f).Int);
            Assert.Equal(4f, ((PropertyValue)4).Float);
            Assert.True(((PropertyValue)0.5f).Bool);
            Assert.Equal(1, ((PropertyValue)true).Int);
            Assert.Equal(Color.white, ((PropertyValue)true).Color);
            // Black converts to false and red to true. A string that does not parse as a number,
            // such as "twelve", gives 0.
            Assert.False(PropertyValue.Create(Color.black, PropertyType.Color).Bool);
            Assert.True(PropertyValue.Create(Color.red, PropertyType.Color).Bool);
            Assert.Equal(12, ((PropertyValue)"12").Int);
            Assert.Equal(0, ((PropertyValue)"twelve").Int);
            Assert.True(((PropertyValue)"1").Bool);

            var red = PropertyValue.Create(new Color(1f, 0f, 0f, 0.5f), PropertyType.Color);
            string text = red.String;
            // Colours convert to hex text as RRGGBBAA, so alpha 0.5 becomes 0.5 * 255 = 127.5,
            // rounded to 128, written as 80.
            Assert.Equal("FF000080", text);
            Assert.True(red.EqualsConverted(text));
            // Parsing accepts a leading # and six digits with no alpha, giving opaque red.
            Assert.Equal(Color.red, ((PropertyValue)"#FF0000").Color);

            var item = ScriptableObject.CreateInstance<TestItem>();
            var scene = new GameObject("Door");
            // An asset becomes a Resource value and a GameObject becomes a SceneObject value.
            Assert.Same(PropertyType.Resource.Type, ((PropertyValue)(UnityEngine.Object)item).Type);
            Assert.Same(PropertyType.SceneObject.Type, ((PropertyValue)(UnityEngine.Object)scene).Type);
            Assert.Same(scene, ((PropertyValue)(UnityEngine.Object)scene).Object);
            // Any value converts to Null. A string cannot convert to an object type, so TryConvert
            // returns false and Convert throws InvalidOperationException.
            Assert.True(((PropertyValue)5).TryConvert(PropertyType.Null, out var none) && none.IsNull);
            Assert.False(((PropertyValue)"x").TryConvert(PropertyType.Resource, out _));
            Assert.Throws<InvalidOperationException>(() => ((PropertyValue)"x").Convert(PropertyType.SceneObject));
        }

        [Fact]
        public void HandlersFormatTheirValueIntoTheFormat()
        {
            var words = ScriptableObject.CreateInstance<LocalizedStringAsset>().Set("m_value", new LocalizedString("id", "Fire", "", "Feuer"));
            var item = ScriptableObject.CreateInstance<TestItem>();
            item.name = "Potion";

            Assert.Equal("[5]", Format(5));
            Assert.Equal("[2.5]", Format(2.5f));
            Assert.Equal("[true]", Format(true));
            Assert.Equal("[" + Color.red + "]", Format(PropertyValue.Create(Color.red, PropertyType.Color)));
            Assert.Equal("[text]", Format("text"));
            // The localized string asset formats as its resolved text rather than its id. Null
            // objects and the Null value format as "null".
            Assert.Equal("[Feuer]", Format(words));
            Assert.Equal("[Potion]", Format(item));
            Assert.Equal("[Door]", Format(new GameObject("Door")));
            Assert.Equal("[null]", Format(PropertyValue.Create<UnityEngine.Object>(null, PropertyType.Resource)));
            Assert.Equal("[null]", Format(PropertyValue.Create<UnityEngine.Object>(null, PropertyType.SceneObject)));
            Assert.Equal("[null]", Format(PropertyValue.Null));
        }

        /// <summary>
        /// Asks the value's own handler to write its raw storage through the composite format into
        /// a StringBuilder, returning the text.
        /// </summary>
        static string Format(PropertyValue value)
        {
            var output = new StringBuilder();
            value.Type.Handler.Format(value.Storage, "[{0}]", output);
            return output.ToString();
        }

        [Fact]
        public void HandlersRoundTripValuesThroughTheNetwork()
        {
            RuntimeAssetDatabase.Clear();
            var potion = Definition.Create<TestItem>(new GUID(0, 0, 0, 42));
            RuntimeAssetDatabase.Add(potion);
            var door = new GameObject("Door").AddComponent<NetworkIdentity>();
            // The potion is registered and the door spawned before writing, because the Resource
            // and SceneObject entries must read back as the same objects.
            NetworkServer.Spawn(door);
            var values = new PropertyValue[]
            {
                true, 42, 1.25f, "héllo", PropertyValue.Create<string>(null, PropertyType.String),
                PropertyValue.Create(new Color(1f, 0.5f, 0f, 1f), PropertyType.Color), PropertyValue.Null,
                PropertyValue.Create<UnityEngine.Object>(potion, PropertyType.Resource),
                PropertyValue.Create<UnityEngine.Object>(null, PropertyType.Resource),
                PropertyValue.Create<UnityEngine.Object>(door.gameObject, PropertyType.SceneObject),
                PropertyValue.Create<UnityEngine.Object>(null, PropertyType.SceneObject),
            };

            var writer = new NetworkWriter();
            // The values are written back to back with their own handlers. They are then read in
            // the same order with the same handlers, so any change in order or handler would
            // misread the stream.
            foreach (var value in values)
                value.Type.Handler.Serialize(writer, value.Storage);
            var reader = new NetworkReader(writer.ToArray());

            foreach (var value in values)
            {
                value.Type.Handler.Deserialize(reader, out var storage);
                Assert.Equal(value, new PropertyValue(storage, value.Type));
            }
            // After the last value the stream is used up, so writing added nothing beyond the
            // values themselves.
            Assert.Throws<IndexOutOfRangeException>(() => reader.ReadBool());
        }

        [Fact]
        public void PropertyItemsCompareByPropertyAndValueAndWriteThroughTheProperty()
        {
            // The int 3 is stored converted to Damage's Float type, so it equals the item built
            // with 3f and its stat value is 3f.
            var item = new PropertyItem(Damage, 3);
            var output = new StringBuilder();
            item.Write(default, output);

            Assert.Equal(3f, item.GetStatValue());
            Assert.True(item == new PropertyItem(Damage, 3f));
            Assert.False(item == new PropertyItem(Damage, 4f));
            // Items with equal values but different properties are not equal.
            Assert.False(item == new PropertyItem(Level, 3));
            Assert.True(default(PropertyItem) == new PropertyItem());
            Assert.Equal(0, default(PropertyItem).GetHashCode());
            // ToString writes "name: value", while Write writes "name = value" into the builder.
            Assert.Equal("Damage: 3", item.ToString());
            Assert.Equal("Damage = 3", output.ToString());
            Assert.True(item.TryGetStatValue(out var stat) && (float)stat == 3f);
            // A Resource property holding Null has no stat value.
            Assert.False(new PropertyItem(TestProperty.Create(5, "Icon", PropertyType.Resource), PropertyValue.Null).TryGetStatValue(out _));
        }

        [Fact]
        public void DefaultItemsAndMissingReaderValuesGiveNullInsteadOfThrowing()
        {
            var empty = default(PropertyItem);
            var output = new StringBuilder();
            // A default item has no property, so Write adds nothing, ToString gives "null" and
            // there is no stat value.
            empty.Write(default, output);

            Assert.Null(empty.GetStatValue());
            Assert.False(empty.TryGetStatValue(out var stat));
            Assert.Null(stat);
            Assert.Equal("null", empty.ToString());
            Assert.Equal("", output.ToString());

            // Both a default reader and a reader over an empty set return false and give the Null
            // value, which still reads 0 as an Int.
            Assert.False(default(PropertySetReader).TryGet(Damage, out var missing));
            Assert.True(missing.IsNull);
            Assert.Equal(0, missing.Int);
            Assert.True(missing == PropertyValue.Null);
            Assert.False(new PropertySetReader(new PropertySet()).TryGet(Damage, out missing));
            Assert.True(missing.IsNull);
        }

        [Fact]
        public void ValuesHashAlikeWhenTheirHandlerCallsThemEqual()
        {
            var item = ScriptableObject.CreateInstance<TestItem>();
            var keys = new System.Collections.Generic.HashSet<PropertyValue> { PropertyValue.Null, 1f, "a" };

            // A value of the Null type matches PropertyValue.Null even with storage 5, because
            // Null values compare and hash alike whatever their storage.
            Assert.Contains(new PropertyValue(new PropertyStorage(5), PropertyType.Null), keys);
            Assert.Contains((PropertyValue)1f, keys);
            Assert.Contains((PropertyValue)"a", keys);
            // Different floats, strings and objects hash differently, so the hash comes from the
            // stored value and not only from the type.
            Assert.NotEqual(((PropertyValue)1f).GetHashCode(), ((PropertyValue)2f).GetHashCode());
            Assert.NotEqual(((PropertyValue)"a").GetHashCode(), ((PropertyValue)"b").GetHashCode());
            Assert.NotEqual(PropertyValue.Create<UnityEngine.Object>(item, PropertyType.Resource).GetHashCode(), PropertyValue.Create<UnityEngine.Object>(null, PropertyType.Resource).GetHashCode());
        }
    }
}
