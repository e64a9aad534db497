/*
 * Covers saving of prefab-based objects and asset definitions. Each prefab gets a GUID asset id
 * and is added to RuntimeAssetDatabase, so saved data can name the prefab and loading can create a
 * fresh copy, optionally through a PrefabFactory, with the saved Health value restored. The last
 * test serializes definitions and property sets with JsonSettings.Save and checks that definitions
 * are written as "GUID, name" text and found again by id, including dynamic ids served by a
 * registered loader.
 */
using Newtonsoft.Json;
using Rock.Unity;
using Unity.Kit.DesignerDataModule;
using UnityEngine;
using Xunit;
using Health = Rock.Tests.PersistenceTests.Health;

namespace Rock.Tests
{
    public class PrefabTests
    {
        /// <summary>
        /// Empty definition type used as a referable asset.
        /// </summary>
        public class Item : Definition { }

        /// <summary>
        /// Property whose type is chosen per instance through Kind, so one class can stand for both
        /// the Int and the Resource property.
        /// </summary>
        public class Stat : Property
        {
            public PropertyType Kind;
            public override PropertyType Type => Kind;
            public override string Name => name;
            public override string Description => name;
            public override void FormatValue(PropertyStorage value, System.Text.StringBuilder output) { }
        }

        /// <summary>
        /// Factory that builds a new object named "Made" with Health and applies only the given
        /// position, not the rotation.
        /// </summary>
        public class Factory : PrefabFactory
        {
            public override GameObject Instantiate(Vector3 position, Quaternion rotation)
            {
                var made = new GameObject("Made").AddComponent<Health>();
                made.transform.position = position;
                return made.gameObject;
            }
        }

        /// <summary>
        /// Names the definition and adds it to RuntimeAssetDatabase so deserialization can find it
        /// by id.
        /// </summary>
        static T Register<T>(T definition, string name) where T : Definition
        {
            definition.name = name;
            RuntimeAssetDatabase.Add(definition);
            return definition;
        }

        static ExposedPrefab NewPrefab(string name, uint id)
        {
            var prefab = new GameObject(name).AddComponent<ExposedPrefab>();
            prefab.gameObject.AddComponent<Health>();
            // Each prefab needs a distinct asset id, since saved data refers to the prefab through
            // it.
            ExposedPrefab.SetAssetId(prefab, new GUID(id, 0, 0, 0));
            RuntimeAssetDatabase.Add(prefab);
            return prefab;
        }

        [Fact]
        public void PrefabInstancesSaveTheirPrefabAndLoadIntoANewInstance()
        {
            Host.Reset();
            // The database is cleared so prefabs from earlier tests cannot share these ids.
            RuntimeAssetDatabase.Clear();
            var prefab = NewPrefab("Crate", 5);
            var instance = Object.Instantiate(prefab);
            instance.GetComponent<Health>().Value = 9;
            DataInstantiatedPrefab data = null;
            PersistenceExtensions.LoadStandalone(0, _ => instance.Save(ref data));
            // The saved data resolves back to the same prefab object through the database.
            Assert.Same(prefab, data.GetPrefab());

            var parent = new GameObject("Parent").transform;
            ExposedPrefab loaded = null;
            // InstantiateLoad creates a new instance under the given parent and restores its saved
            // components.
            PersistenceExtensions.LoadStandalone(data, d => loaded = d.InstantiateLoad(parent));
            Assert.Equal(9, loaded.GetComponent<Health>().Value);
            Assert.Same(parent, loaded.transform.parent);
            Assert.Equal(Quaternion.identity, loaded.transform.rotation);
        }

        [Fact]
        public void DynamicObjectsRespawnAtTheirPlaceThroughTheirFactory()
        {
            Host.Reset();
            RuntimeAssetDatabase.Clear();
            var prefab = NewPrefab("Barrel", 6);
            // Set assigns the serialized field by name; the prefab refers to itself so each
            // instance knows which prefab to respawn.
            prefab.gameObject.AddComponent<PersistentDynamicObject>().Set("m_prefab", prefab);
            var obj = Object.Instantiate(prefab, new Vector3(1, 2, 3), Quaternion.identity).GetComponent<PersistentDynamicObject>();
            obj.GetComponent<Health>().Value = 4;
            DataDynamicGameObject data = null;
            PersistenceExtensions.LoadStandalone(0, _ => data = PersistentDynamicObject.Save(obj));
            Assert.Equal(new Vector3(1, 2, 3), data.Position);

            GameObject loaded = null;
            // A NaN rotation is expected to be replaced by identity on load, while the saved
            // position is kept.
            data.Rotation = new Quaternion(float.NaN, 0, 0, 1);
            PersistenceExtensions.LoadStandalone(data, d => loaded = PersistentDynamicObject.Load(d));
            Assert.Equal(4, loaded.GetComponent<Health>().Value);
            Assert.Equal(new Vector3(1, 2, 3), loaded.transform.position);
            Assert.Equal(Quaternion.identity, loaded.transform.rotation);

            // Once a factory is set, loading goes through it, and Health is restored on the object
            // it returns.
            prefab.GetComponent<PersistentDynamicObject>().Set("m_factory", prefab.gameObject.AddComponent<Factory>());
            PersistenceExtensions.LoadStandalone(data, d => loaded = PersistentDynamicObject.Load(d));
            Assert.Equal("Made", loaded.name);
            Assert.Equal(4, loaded.GetComponent<Health>().Value);

            // A NaN position makes the load return null.
            data.Position = new Vector3(float.NaN, 0, 0);
            PersistenceExtensions.LoadStandalone(data, d => loaded = PersistentDynamicObject.Load(d));
            Assert.Null(loaded);
            // With saving of inactive objects turned off, Save on an inactive object returns null.
            obj.Set("m_saveInactive", false).gameObject.SetActive(false);
            PersistenceExtensions.LoadStandalone(0, _ => data = PersistentDynamicObject.Save(obj));
            Assert.Null(data);
        }

        [Fact]
        public void DefinitionsAndPropertySetsRoundTripAsDefinitionText()
        {
            RuntimeAssetDatabase.Clear();
            var sword = Register(Definition.Create<Item>(new GUID(1, 0, 0, 0)), "Sword");
            var damage = Register(Definition.Create<Stat>(new GUID(2, 0, 0, 0)), "Damage");
            var loot = Register(Definition.Create<Stat>(new GUID(3, 0, 0, 0)), "Loot");
            damage.Kind = PropertyType.Int;
            loot.Kind = PropertyType.Resource;
            var set = new PropertySet();
            set.Set(damage, 5);
            set.Set(loot, PropertyValue.Create<Object>(sword, PropertyType.Resource));

            // The Item field is written as the definition's GUID text and name.
            string json = JsonConvert.SerializeObject(new JsonReadBack { Item = sword, Set = set }, JsonSettings.Save);
            Assert.Contains("\"10000000000000000000000000000000, Sword\"", json);
            // A value of 7 for the Item-typed Other field is inserted right after the opening
            // brace; reading must not fail and must leave Other null.
            var read = JsonConvert.DeserializeObject<JsonReadBack>(json.Insert(1, "\"Other\": 7,"), JsonSettings.Save);
            Assert.Same(sword, read.Item);
            Assert.Equal(5, read.Set.Get(damage, PropertyType.Int));
            // The Resource property holds the sword as an asset, and reading returns the same
            // registered instance.
            Assert.Same(sword, read.Set.Get(loot, PropertyType.Resource));
            Assert.Null(read.Other);

            // The same 7 is used as the key into DynamicAssetDatabase.Loaders, whose loader
            // returns the generated definition only for this exact id.
            var dynamicId = DynamicAssetDatabase.CreateDynamicAssetId(7, 0, 1);
            var generated = Definition.Create<Item>(dynamicId);
            generated.name = "Generated";
            DynamicAssetDatabase.Loaders[7] = guid => guid == dynamicId ? generated : null;
            var converter = new DynamicDefinitionJsonConverter();
            string text = JsonConvert.SerializeObject(generated, converter);
            // The converter writes the dynamic definition as a string with this prefix and reads
            // it back through the loader to the same object.
            Assert.StartsWith("\"ffffcccc", text);
            Assert.Same(generated, JsonConvert.DeserializeObject<Item>(text, converter));
            // A regular registered definition also round-trips through the dynamic converter.
            Assert.Same(sword, JsonConvert.DeserializeObject<Item>(JsonConvert.SerializeObject(sword, converter), converter));
        }

        /// <summary>
        /// Container for the JSON test; Other is never set before writing.
        /// </summary>
        public class JsonReadBack
        {
            public Item Item;
            public PropertySet Set;
            public Item Other;
        }
    }
}
