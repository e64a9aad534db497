/*
 * Tests how GameObjects are saved into DataGameObject records and loaded back, using a Health
 * component that implements the save, load, late-load, post-load and save-condition hooks and
 * records the order in which they are called. A struct saver drives PersistentContext over a fixed
 * list of objects, showing that references to other saved objects are written as "#id, name" text
 * and resolved only during LateLoad. Other tests cover matching several data entries to several
 * components, registered components added on load, scene object identifiers, and spawning on a
 * network server after load. Each test starts with Host.Reset so no state carries over between
 * tests.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Rock.Tests
{
    public class PersistenceTests
    {
        public class DataHealth : DataComponent
        {
            public int Value;
            public ObjectReference Target;
        }

        /// <summary>
        /// Implements every persistence hook the tests check; Calls gains one token per hook, so
        /// the order Load, LateLoad, PostLoad can be asserted as a single string.
        /// </summary>
        public class Health : MonoBehaviour, IPersistentBehaviourLateLoad<DataHealth>, IPersistentBehaviour<DataHealth>, IPersistentBehaviourPostLoad, IPersistentSaveCondition
        {
            public int Value;
            public bool Skip;
            public GameObject Target;
            public string Calls = "";

            /// <summary>
            /// Target is stored as a saved reference through SaveReference, not as the object
            /// itself.
            /// </summary>
            public void Save(DataHealth data) => (data.Value, data.Target) = (Value, Target.SaveReference());

            public void Load(DataHealth data)
            {
                Calls += "Load;";
                // A negative value throws before Value is assigned, so a failed load leaves the
                // old Value in place; the second load test relies on that.
                Value = data.Value >= 0 ? data.Value : throw new InvalidOperationException("bad value");
            }

            /// <summary>
            /// The reference is resolved here rather than in Load, because resolving before the
            /// late-load stage returns null and logs a message.
            /// </summary>
            public void LateLoad(DataHealth data) => (Calls, Target) = (Calls + "LateLoad;", data.Target.LoadReference());

            public void PostLoad() => Calls += "PostLoad;";

            /// <summary>
            /// Returning false drops only this component from the saved data; other components such
            /// as the transform are still written.
            /// </summary>
            public bool ShouldSave() => !Skip;
        }

        /// <summary>
        /// Saver for PersistentContext that keys each object's data by its GameObject name; Load
        /// looks records up by the same name, so saved and loaded objects must share names.
        /// </summary>
        struct ListSaver : IPersistentSaver<DataExplicitGameObjects>
        {
            public GameObject[] Objects;

            public void Save(ref DataExplicitGameObjects data)
            {
                foreach (var obj in Objects)
                    data.Objects.Add(obj.Save(obj.name));
            }

            public void Load(DataExplicitGameObjects data)
            {
                foreach (var obj in Objects)
                    obj.Load(data.Get(obj.name));
            }

            public void LateLoad(DataExplicitGameObjects data) { }
        }

        /// <summary>
        /// Creates a new active GameObject with a Health component whose Value is preset.
        /// </summary>
        static Health NewHealth(string name, int value)
        {
            var health = new GameObject(name).AddComponent<Health>();
            health.Value = value;
            return health;
        }

        [Fact]
        public void GameObjectSaverRoundTripsPersistentComponents()
        {
            Host.Reset();
            var source = NewHealth("Unit", 7);
            source.gameObject.AddComponent<PersistentTransform>();
            source.transform.position = new Vector3(1, 2, 3);
            source.transform.rotation = Quaternion.Euler(0, 90, 0);

            DataGameObject data = GameObjectSaver.Save(source.gameObject, null);
            Assert.Equal("Unit", data.ObjectId);
            Assert.True(data.IsEnabled);
            // Components are saved in the order they were added: Health first, then the transform.
            Assert.IsType<DataHealth>(data.Components[0]);
            Assert.IsType<DataTransform>(data.Components[1]);

            var target = NewHealth("Other", 0);
            target.gameObject.AddComponent<PersistentTransform>();
            // Load returns the ObjectId stored in the data, not the target's own name.
            Assert.Equal("Unit", GameObjectSaver.Load(target.gameObject, data));

            Assert.Equal(7, target.Value);
            Assert.Equal("Load;LateLoad;PostLoad;", target.Calls);
            Assert.Equal(new Vector3(1, 2, 3), target.transform.position);
            // Rotation is compared by angle with a small tolerance because it passes through an
            // Euler conversion and float storage.
            Assert.True(Quaternion.Angle(Quaternion.Euler(0, 90, 0), target.transform.rotation) < 0.01f);

            source.gameObject.SetActive(false);
            // An empty id string is saved as a null ObjectId, and an inactive object is saved with
            // IsEnabled false.
            Assert.Null(source.gameObject.SaveStandalone("").ObjectId);
            Assert.False(source.gameObject.SaveStandalone("id").IsEnabled);
            source.Skip = true;
            Assert.Equal("id", source.gameObject.SaveStandalone("id").ObjectId);
            // With Skip set, ShouldSave returns false, so only the transform data is left.
            Assert.IsType<DataTransform>(Assert.Single(source.gameObject.SaveStandalone("id").Components));
        }

        [Fact]
        public void LoadMatchesEachDataToOneComponentAndAddsRegisteredOnes()
        {
            Host.Reset();
            // Registers PersistentTransform as the component to add when a DataTransform finds no
            // matching component on the object.
            PersistentContext.RegisterDynamicComponent<DataTransform, PersistentTransform>();
            var data = new DataGameObject();
            data.Add(new DataHealth { Value = 1 });
            data.Add(new DataHealth { Value = 2 });
            data.Add(new DataTransform { Position = new Vector3(4, 5, 6), Rotation = Quaternion.identity });
            var first = NewHealth("Unit", 0);
            var second = first.gameObject.AddComponent<Health>();

            // The two DataHealth entries go to the two Health components in order, one each, and
            // the transform data adds a PersistentTransform.
            first.gameObject.LoadStandalone(data);

            Assert.Equal(1, first.Value);
            Assert.Equal(2, second.Value);
            Assert.NotNull(first.GetComponent<PersistentTransform>());
            Assert.Equal(new Vector3(4, 5, 6), first.transform.position);
            // A second registration for DataTransform with a different component type throws.
            Assert.Throws<InvalidOperationException>(() => PersistentContext.RegisterDynamicComponent<DataTransform, Health>());

            first.Calls = "";
            var bad = new DataGameObject();
            bad.Add(new DataHealth { Value = -1 });
            // The exception from Load is logged rather than propagated, and the later hooks still
            // run, as the Calls string below shows.
            Assert.Contains("bad value", ConsoleCapture.All(() => first.gameObject.LoadStandalone(bad)));
            Assert.Equal("Load;LateLoad;PostLoad;", first.Calls);
            Assert.Equal(1, first.Value);
        }

        [Fact]
        public void ReferencesToSavedObjectsResolveInLateLoad()
        {
            Host.Reset();
            var a = NewHealth("A", 1);
            var b = NewHealth("B", 2);
            a.Target = b.gameObject;
            var data = new DataExplicitGameObjects();
            // The referenced object B receives ReferenceId 1, and A's Target is written as "#1,
            // B".
            new PersistentContext().Save(new ListSaver { Objects = new[] { a.gameObject, b.gameObject } }, ref data);
            Assert.Equal("#1, B", data.Get("A").GetComponent<DataHealth>().Target.ToString());
            Assert.Equal(1, data.Get("B").ReferenceId);

            var a2 = NewHealth("A", 0);
            var b2 = NewHealth("B", 0);
            var context = new PersistentContext();
            bool postLoad = false;
            context.PostLoad += () => postLoad = true;
            // Fresh objects with the same names get their data by name; a2's reference resolves to
            // b2 during LateLoad, and the context's PostLoad event is raised afterwards.
            context.Load(new ListSaver { Objects = new[] { a2.gameObject, b2.gameObject } }, data);

            Assert.Same(b2.gameObject, a2.Target);
            Assert.True(postLoad);

            GameObject early = null;
            // Resolving a reference from the main load callback, which runs before LateLoad,
            // returns null and logs a message.
            string logs = ConsoleCapture.All(() => PersistenceExtensions.LoadStandalone(data, d => early = ObjectReference.Parse("#1, B").LoadReference()));
            Assert.Null(early);
            Assert.Contains("only in LateLoad", logs);
        }

        [Fact]
        public void SceneObjectsAndSceneReferencesResolveByIdentifier()
        {
            Host.Reset();
            var health = NewHealth("Door", 5);
            // Only Door and Wall get identifiers; Other has none, which produces the
            // missing-component log further down.
            var id = health.gameObject.AddComponent<SceneObjectIdentifier>();
            new GameObject("Wall").AddComponent<SceneObjectIdentifier>();
            var other = NewHealth("Other", 0);
            other.Target = health.gameObject;

            DataSceneObject sceneData = null;
            DataGameObject otherData = null;
            // Both saves run inside LoadStandalone's callback, which supplies the context they
            // need to write scene references.
            PersistenceExtensions.LoadStandalone(0, _ => { sceneData = health.gameObject.SaveSceneObject(); otherData = other.gameObject.Save(null); });
            // A scene object's id is its identifier's GUID text followed by the object's name, and
            // a reference to it in other data uses the same text.
            Assert.Equal(id.Id + ", Door", sceneData.ObjectId);
            Assert.Equal(sceneData.ObjectId, otherData.GetComponent<DataHealth>().Target.ToString());

            health.Value = 0;
            other.Target = null;
            // Loading the scene data finds the identifier by GUID and restores Door's Health,
            // while other's reference resolves to Door through that same text.
            PersistenceExtensions.LoadStandalone(sceneData, d =>
            {
                Assert.Same(id, d.LoadSceneObject());
                other.gameObject.Load(otherData);
            });
            Assert.Equal(5, health.Value);
            Assert.Same(health.gameObject, other.Target);

            string logs = ConsoleCapture.All(() => PersistenceExtensions.LoadStandalone(0, _ =>
            {
                // An unknown GUID returns null with a "not found in scene" log, and saving an
                // object that has no identifier returns null with a "component is missing" log.
                Assert.Null(new DataSceneObject { ObjectId = new GUID(9, 9, 9, 9) + ", X" }.LoadSceneObject());
                Assert.Null(other.gameObject.SaveSceneObject());
            }));
            Assert.Contains("not found in scene", logs);
            Assert.Contains("component is missing", logs);
        }

        [Fact]
        public void SpawnOnLoadSpawnsOnTheServerAfterLoad()
        {
            Host.Reset();
            var spawn = new GameObject("Net").AddComponent<SpawnOnLoad>();
            spawn.gameObject.LoadStandalone(new DataGameObject());
            // With no listening server the object is not spawned, so its network id stays 0.
            Assert.Equal(0u, spawn.netIdentity.netId.Value);

            // The server runs only for this block and is shut down in finally, so later tests do
            // not find it listening.
            NetworkServer.Listen(7777);
            try
            {
                spawn.gameObject.LoadStandalone(new DataGameObject());
                Assert.NotEqual(0u, spawn.netIdentity.netId.Value);
            }
            finally
            {
                NetworkServer.Shutdown();
            }
        }
    }
}
