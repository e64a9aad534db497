/*
 * Tests the runtime asset database and the types around it. It covers registering definitions and
 * exposed prefabs by GUID behind a version counter, text forms of definitions and prefabs as
 * "guid, name", asset id comparers, dynamic ids that pack a loader id, sub id and asset id into
 * one GUID, and RuntimeAssetCache rebuilding when the database version changes. The database is
 * global, so the tests that use it start with Clear.
 */
using System;
using System.Linq;
using Rock.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Rock.Tests
{
    public class AssetDatabaseTests
    {
        /// <summary>
        /// A fixed GUID is used so the expected serialized text can be written out literally.
        /// </summary>
        static readonly GUID Sword = GUID.Parse("0123456789abcdef0123456789abcdef");

        [Fact]
        public void DefinitionSerializesAsGuidAndNameAndDeserializesFromTheDatabase()
        {
            RuntimeAssetDatabase.Clear();
            var sword = Definition.Create<TestWeapon>(Sword);
            sword.name = "Sword";
            // Serializing a definition that has not yet been added logs a not-found error. It is
            // added next so the second call succeeds.
            string missing = ConsoleCapture.Errors(() => Definition.Serialize(sword));
            RuntimeAssetDatabase.Add(sword);

            string text = Definition.Serialize(sword);

            // The text is the GUID in plain hex, a comma and a space, and then the asset name.
            Assert.Equal("0123456789abcdef0123456789abcdef, Sword", text);
            Assert.Contains("Definition not found in database", missing);
            Assert.Same(sword, Definition.Deserialize(text));
            Assert.Null(Definition.Deserialize(""));
            Assert.Null(Definition.Deserialize("00000000000000000000000000000000, None"));
            // An unregistered GUID deserializes to null.
            Assert.Null(Definition.Deserialize("ffffffffffffffffffffffffffffffff, Unknown"));
        }

        [Fact]
        public void DatabaseRegistersDefinitionsByTypeAndOnlyExposedPrefabs()
        {
            Host.Reset();
            RuntimeAssetDatabase.Clear();
            int version = RuntimeAssetDatabase.Version;
            var item = Definition.Create<TestItem>(new GUID(0, 0, 0, 1));
            var weapon = Definition.Create<TestWeapon>(new GUID(0, 0, 0, 2));
            var exposed = new GameObject("Crate") { tag = ExposedPrefab.TagLabel };
            ExposedPrefab.SetAssetId(exposed.AddComponent<ExposedPrefab>(), new GUID(0, 0, 0, 3));
            var untagged = new GameObject("Untagged");
            ExposedPrefab.SetAssetId(untagged.AddComponent<ExposedPrefab>(), new GUID(0, 0, 0, 4));

            // The array repeats item and includes a prefab without the exposed tag. Version rises
            // by 3 here, matching the three assets registered: item, weapon and the tagged prefab.
            RuntimeAssetDatabase.Add(new UnityEngine.Object[] { item, weapon, exposed, untagged, item });

            Assert.Equal(version + 3, RuntimeAssetDatabase.Version);
            // A lookup by TestItem also returns the weapon, so type buckets include derived
            // definitions. Sorting by AssetId makes the comparison independent of storage order.
            Assert.Equal(new Definition[] { item, weapon }, RuntimeAssetDatabase.Get<TestItem>().Items().OrderBy(d => d.AssetId));
            Assert.Equal(new Definition[] { weapon }, RuntimeAssetDatabase.Get(typeof(TestWeapon)).Items());
            Assert.True(RuntimeAssetDatabase.TryGetDefinition(new GUID(0, 0, 0, 2), out TestWeapon found) && found == weapon);
            // A typed lookup fails when the asset under that GUID is not of the asked type.
            Assert.False(RuntimeAssetDatabase.TryGetDefinition(new GUID(0, 0, 0, 1), out TestWeapon _));
            Assert.True(RuntimeAssetDatabase.TryGetPrefab(new GUID(0, 0, 0, 3), out GameObject go) && go == exposed);
            // A registered prefab can be fetched as its GameObject or as one of its components.
            Assert.True(RuntimeAssetDatabase.TryGetPrefab(new GUID(0, 0, 0, 3), out Transform t) && t == exposed.transform);
            // The untagged prefab was skipped at registration, so its GUID is not found.
            Assert.False(RuntimeAssetDatabase.TryGetPrefab(new GUID(0, 0, 0, 4), out ExposedPrefab _));
            Assert.True(RuntimeAssetDatabase.Contains(item) && RuntimeAssetDatabase.ContainsInstance(weapon));
            foreach (var p in RuntimeAssetDatabase.Prefabs)
                Assert.Same(exposed, p.gameObject);

            // Clear empties both the GUID lookup and the type buckets.
            RuntimeAssetDatabase.Clear();
            Assert.False(RuntimeAssetDatabase.TryGetAsset(new GUID(0, 0, 0, 1), out _));
            Assert.Empty(RuntimeAssetDatabase.Get<TestItem>().Items());
        }

        [Fact]
        public void ExposedPrefabSerializesAsGuidAndGameObjectName()
        {
            Host.Reset();
            RuntimeAssetDatabase.Clear();
            var prefab = new GameObject("Barrel").AddComponent<ExposedPrefab>();
            ExposedPrefab.SetAssetId(prefab, Sword);
            RuntimeAssetDatabase.Add(prefab);

            string text = ExposedPrefab.Serialize(prefab);

            Assert.Equal("0123456789abcdef0123456789abcdef, Barrel", text);
            Assert.Same(prefab, ExposedPrefab.Deserialize(text));
            ExposedPrefab unknown = prefab;
            // A string without the name part for an unregistered GUID gives null and logs an
            // error.
            string errors = ConsoleCapture.Errors(() => unknown = ExposedPrefab.Deserialize("00000000000000000000000000000009"));
            Assert.Null(unknown);
            Assert.Contains("ExposedPrefab not found in database", errors);
        }

        [Fact]
        public void ComparersOrderByAssetIdWithNullLast()
        {
            var a = TestProperty.Create(1, "a", PropertyType.Int);
            var b = TestProperty.Create(2, "b", PropertyType.Int);
            // Nulls are mixed in at both ends so the sort must move them last. Ids 1 and 2 come
            // first in ascending order.
            var defs = new Definition[] { null, b, a };
            var props = new Property[] { b, null, a };

            Array.Sort(defs, DefinitionComparer.Instance);
            Array.Sort(props, PropertyComparer.Instance);

            Assert.Equal(new Definition[] { a, b, null }, defs);
            Assert.Equal(new Property[] { a, b, null }, props);
            // PropertyItems compare by their property's id; the value is the same on both sides
            // here.
            Assert.True(PropertyComparer.Instance.Compare(new PropertyItem(b, 1), new PropertyItem(a, 1)) > 0);
        }

        [Fact]
        public void DynamicAssetIdPacksLoaderAndAssetAndLoadsThroughTheLoaderOnce()
        {
            // Packs loader id 7, sub id 3 and an asset number into one GUID.
            var guid = DynamicAssetDatabase.CreateDynamicAssetId(7, 3, 0x1234567890ul);
            int loads = 0;
            // Registers loader 7 and counts its calls, so the test can show that loaded
            // definitions are cached.
            DynamicAssetDatabase.Loaders[7] = g => { loads++; return Definition.Create<TestItem>(g); };

            var first = DynamicAssetDatabase.LoadDynamicDefinition(guid);
            // The second load of the same id is served without calling the loader again, as the
            // loads count of 1 shows.
            var second = DynamicAssetDatabase.LoadDynamicDefinition(guid);

            // Dynamic ids carry a fixed prefix, which lets TryGetAssetGuid tell them apart from
            // ordinary GUIDs such as Sword.
            Assert.StartsWith(DynamicAssetDatabase.GuidPrefixString, guid.ToString());
            Assert.True(DynamicAssetDatabase.TryGetAssetGuid(guid, out var parts));
            // Unpacking gives back the three packed parts, and repacking them gives the same GUID.
            Assert.Equal((7, 3, 0x1234567890ul), (parts.LoaderId, parts.LoaderSubId, parts.AssetId));
            Assert.Equal(guid, parts.ToGuid());
            Assert.False(DynamicAssetDatabase.TryGetAssetGuid(Sword, out _));
            Assert.Equal(guid, first.AssetId);
            Assert.Same(first, second);
            Assert.Equal(1, loads);

            Definition none = first;
            // No loader is registered under id 8, so loading returns null and logs the unknown id.
            string errors = ConsoleCapture.Errors(() => none = DynamicAssetDatabase.LoadDynamicDefinition(DynamicAssetDatabase.CreateDynamicAssetId(8, 0, 1)));
            Assert.Null(none);
            Assert.Contains("Unknown loader id: 8", errors);
        }

        /// <summary>
        /// Counts its constructions in Built and captures how many TestItem definitions were
        /// registered at the moment it was built.
        /// </summary>
        class Snapshot
        {
            public static int Built;
            public readonly int Count = RuntimeAssetDatabase.Get<TestItem>().Items().Count;
            public Snapshot() { Built++; }
        }

        [Fact]
        public void AssetCacheRebuildsWhenTheDatabaseChangesAndOnSceneLoad()
        {
            Host.Reset();
            RuntimeAssetDatabase.Clear();
            // Repeated reads return the same cached object while the database is unchanged.
            var cached = RuntimeAssetCache<Snapshot>.Instance;
            Assert.Same(cached, RuntimeAssetCache<Snapshot>.Instance);

            RuntimeAssetDatabase.Add(Definition.Create<TestItem>(new GUID(0, 0, 0, 5)));
            int built = Snapshot.Built;
            // Adding a definition raised the version. The scene load makes the cache rebuild once,
            // and the reads after it do not build again, so Built rises by exactly 1.
            SceneManager.LoadScene("Level", LoadSceneMode.Additive);

            Assert.Equal(built + 1, Snapshot.Built);
            Assert.Equal(1, RuntimeAssetCache<Snapshot>.Instance.Count);
            Assert.Equal(RuntimeAssetDatabase.Version, RuntimeAssetCache<Snapshot>.Version);
            Assert.Equal(built + 1, Snapshot.Built);
        }
    }
}
