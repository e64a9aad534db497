/*
 * Exercises the JSON persistence layer end to end. Save data built in memory is written with
 * WriteToString or WriteToFile, read back through the PersistenceJsonExtensions readers, and
 * compared by its rewritten text, so any change in output order or format fails the round trips.
 * Further tests cover the LINQ file helpers, a read of only the scene header from a file whose
 * tail is not valid JSON, how the serialization binder treats unknown or disallowed type names,
 * and the low-level reader helpers that check tokens and read a "$type" property. Each file test
 * creates its own temp directory and deletes it in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class JsonTests
    {
        /// <summary>
        /// Test component with one field of each special kind (game time, GUID, object reference
        /// and a ScriptableObject asset) plus a get-only property, so the test can see which
        /// members reach the JSON.
        /// </summary>
        public class DataStamp : DataComponent
        {
            public GameTime Time;
            public GUID Owner;
            public ObjectReference Ref;
            public Settings Settings;
            /// <summary>
            /// Computed property with no setter; the round trip asserts that "Forward" never
            /// appears in the written text.
            /// </summary>
            public Vector3 Forward => Vector3.forward;
        }

        /// <summary>
        /// Plain ScriptableObject; the round trip expects Level to come back, while the Unity name
        /// set on it is not written.
        /// </summary>
        public class Settings : ScriptableObject
        {
            public int Level;
        }

        /// <summary>
        /// Scene data whose Objects field is written after the header fields; the second test cuts
        /// the file at that field.
        /// </summary>
        public class DataLevel : DataSceneBase
        {
            public DataExplicitGameObjects Objects = new DataExplicitGameObjects();
        }

        [Fact]
        public void DataRoundTripsThroughStringsAndFiles()
        {
            var data = new DataGameObject { ObjectId = "Unit", IsEnabled = true, ReferenceId = 3 };
            data.Add(new DataTransform { Position = new Vector3(1.5f, -2, 3), Rotation = new Quaternion(0, 0.6f, 0, 0.8f) });
            data.Add(new DataUserColor { Color = new Color(1, 0.5f, 0, 1) });
            var settings = ScriptableObject.CreateInstance<Settings>();
            settings.Level = 4;
            settings.name = "S";
            // GameTime.MaxValue and a GUID whose last word is the largest uint push edge values
            // through the converters; the reference is parsed from its "#id, name" text form.
            data.Add(new DataStamp { Time = GameTime.MaxValue, Owner = new GUID(1, 2, 3, 0xffffffff), Ref = ObjectReference.Parse("#2, B"), Settings = settings });
            // This first written text is the reference that every later comparison in the test
            // uses.
            string json = data.WriteToString();
            Assert.Contains("\"$type\": \"DataGameObject, Rock\"", json);
            Assert.DoesNotContain("Forward", json);
            // The type marker uses the short "TypeName, Assembly" form, and neither the get-only
            // property nor the asset's name is written.
            Assert.DoesNotContain("\"name\"", json);

            var read = (DataGameObject)PersistenceJsonExtensions.ReadFromString(json);
            // Writing the read object again must give identical text, which checks field order and
            // number formatting as well as values.
            Assert.Equal(json, read.WriteToString());
            var stamp = read.GetComponent<DataStamp>();
            Assert.Equal(GameTime.MaxValue, stamp.Time);
            Assert.Equal(2, stamp.Ref.ReferenceId);
            Assert.Equal(4, stamp.Settings.Level);
            Assert.Equal(new Quaternion(0, 0.6f, 0, 0.8f), read.GetComponent<DataTransform>().Rotation);

            // Each test owns a fresh temp directory, and the finally block deletes it recursively
            // even when an assertion fails.
            string dir = Directory.CreateTempSubdirectory().FullName;
            try
            {
                string path = Path.Combine(dir, "save.json");
                data.WriteToFile(path);
                Assert.Equal(json, PersistenceJsonExtensions.ReadFromFile(path).WriteToString());
                // The generic ReadFromString<Data> overload must produce the same text as the
                // untyped reader.
                Assert.Equal(json, PersistenceJsonExtensions.WriteToString(PersistenceJsonExtensions.ReadFromString<Data>(json)));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void LinqFilesKeepCommentsAndSceneHeaderIsReadAlone()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            try
            {
                string path = Path.Combine(dir, "level.json");
                var level = new DataLevel { SceneName = "Forest", Version = 2 };
                level.WriteToFile(path);
                string text = File.ReadAllText(path);
                // The header fields must come before Objects in the file; the partial read below
                // depends on that order.
                Assert.True(text.IndexOf("SceneName") < text.IndexOf("Objects"));
                // The file is cut just before the Objects property and ended with text that is not
                // valid JSON, so the header read passes only if it stops before reaching Objects.
                File.WriteAllText(path, text.Substring(0, text.IndexOf("\"Objects\"")) + "\"Objects\": ###");

                DataSceneBase header = PersistenceJsonExtensions.ReadSceneBaseData(path);
                Assert.Equal("Forest", header.SceneName);
                Assert.Equal(2, header.Version);

                // The LINQ reader keeps the comment as a token in the array, so it is written back
                // and also takes index 1, which is why the value 2 is read at index 2.
                File.WriteAllText(path, "{ \"a\": [1, /*kept*/ 2] }");
                JObject obj = PersistenceJsonExtensions.ReadFromFileLinq(path);
                PersistenceJsonExtensions.WriteToFileLinq(obj, path);
                Assert.Contains("/*kept*/", File.ReadAllText(path));
                Assert.Equal(2, (int)PersistenceJsonExtensions.ReadFromFileLinq(path)["a"][2]);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void BinderSkipsTypesThatAreNotSaveDataAndKnowsExplicitNames()
        {
            // One valid component, one engine type that is not save data, and one type whose
            // assembly does not resolve; only the first is expected to survive the read.
            string json = "{ \"$type\": \"DataGameObject, Rock\", \"Components\": [" +
                          " { \"$type\": \"DataUserColor\", \"Color\": { \"r\": 1, \"g\": 0, \"b\": 0, \"a\": 1 } }," +
                          " { \"$type\": \"UnityEngine.GameObject, Unity\" }," +
                          " { \"$type\": \"Missing, Assembly-CSharp\" } ] }";
            DataGameObject data = null;
            // ConsoleCapture.All returns the log text written while the read runs.
            string logs = ConsoleCapture.All(() => data = (DataGameObject)PersistenceJsonExtensions.ReadFromString(json));

            Assert.Equal(Color.red, Assert.IsType<DataUserColor>(Assert.Single(data.Components)).Color);
            Assert.Contains("Selmeros", logs);
            // Binding a framework type outside the save data types throws the binder's own
            // exception instead of resolving it.
            Assert.Throws<JsonSettings.JsonSerializationBinderException>(() => JsonSettings.Binder.Instance.BindToType("System.Private.CoreLib", "System.Uri"));
            // Short names from the Rock assembly resolve even when the type is not a component,
            // here GameTime.
            Assert.Equal(typeof(GameTime), JsonSettings.Binder.Instance.BindToType("Rock", "GameTime"));
        }

        [Fact]
        public void ReaderHelpersSplitAndSimplifyTypeNames()
        {
            var serializer = JsonSerializer.Create(JsonSettings.Save);
            string name = serializer.GetTypeName(typeof(List<DataTransform>));
            // The generic list keeps its full generic name while its argument uses the short
            // "DataTransform, Rock" form, and Newtonsoft's default binder can still resolve the
            // result.
            Assert.Equal("System.Collections.Generic.List`1[[DataTransform, Rock]], System.Private.CoreLib", name);
            Assert.Equal(typeof(List<DataTransform>), new Newtonsoft.Json.Serialization.DefaultSerializationBinder().ResolveType(name));

            var writer = new JTokenWriter();
            writer.WriteStartObject();
            writer.WriteTypeProperty(serializer, typeof(DataTransform));
            writer.WriteEndObject();
            // Substring(1) drops the token's own opening brace, so the reader sees a comment
            // before the brace and another right after it, ahead of the type property.
            var reader = new JsonTextReader(new StringReader("/* c */ { /* c */ " + writer.Token.ToString(Formatting.None).Substring(1)));
            // CheckAndMove must skip the leading comment, accept StartObject and advance;
            // TryReadTypeProperty then reads the type name past the inner comment.
            reader.CheckAndMove(JsonToken.StartObject);
            Assert.True(reader.TryReadTypeProperty(serializer, out Type type));
            Assert.Equal(typeof(DataTransform), type);
            // After the type property the reader is not on StartArray, so Check throws a
            // JsonSerializationException.
            Assert.Throws<JsonSerializationException>(() => reader.Check(JsonToken.StartArray));
        }
    }
}
