/*
 * Covers the small save data value types: the text form of ObjectReference for scene objects and
 * saved objects, GameTime as the game clock in seconds, the local PlayerId kept in PlayerPrefs,
 * SaveAsset's cached parse of its JSON text, and the lookup helpers on DataGameObject and
 * DataExplicitGameObjects.
 */
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class SaveDataTests
    {
        [Fact]
        public void ObjectReferenceTextNamesSceneObjectsOrSavedObjects()
        {
            Host.Reset();
            var id = new GameObject("Door").AddComponent<SceneObjectIdentifier>();
            id.Id = new GUID(0xa, 0, 0, 0x12345678);
            var scene = ObjectReference.SceneReference(id);
            // A scene reference is written as the identifier's GUID text plus the object name, and
            // parsing that text gives back the same GUID.
            Assert.Equal("a0000000000000000000000087654321, Door", scene.ToString());
            Assert.Equal(id.Id, ObjectReference.Parse(scene.ToString()).SceneObjectId);

            // A saved-object reference with no name keeps the trailing comma and space, and its
            // scene id is zero.
            var saved = ObjectReference.Parse(ObjectReference.Reference(42, null).ToString());
            Assert.Equal(42, saved.ReferenceId);
            Assert.True(saved.SceneObjectId.IsZero);
            Assert.Equal("#42, ", saved.IdString);
            // Parsing an empty string gives a null reference rather than throwing.
            Assert.True(ObjectReference.Parse("").IsNull);
        }

        [Fact]
        public void GameTimeIsTheGameClockInSeconds()
        {
            Host.Reset();
            // Four frames of 0.25 seconds each put the clock at exactly 1 second.
            Host.Frames(4, 0.25f);
            GameTime now = GameTime.Now;
            Assert.Equal(1f, now.Value);
            Assert.Equal(new GameTime { Value = 1.5f }, now + 0.5f);
            Assert.True(now - 0.5f != now);
            // MinValue sorts before the current time through IComparable.
            Assert.True(((System.IComparable<GameTime>)GameTime.MinValue).CompareTo(now) < 0);
        }

        [Fact]
        public void PlayerIdIsCreatedOnceAndDefaultNameKeepsRandomState()
        {
            // The first read creates the id and stores its text under the PlayerId key in
            // PlayerPrefs; later reads return the same value.
            GUID id = PlayerId.Local;
            Assert.False(id.IsZero);
            Assert.Equal(id.ToString(), PlayerPrefs.GetString("PlayerId", null));
            Assert.Equal(id, PlayerId.Local);

            // Reseeding with 5 before and after the call shows that GetDefaultName leaves Unity's
            // random state as it found it.
            Random.InitState(5);
            string name = PlayerId.GetDefaultName();
            float next = Random.value;
            Random.InitState(5);
            Assert.Equal(Random.value, next);
            // The default name is "Player" plus a four-digit number with no leading zero, and it
            // stays the same on every call and as LocalName until LocalName is set.
            Assert.Matches("^Player[1-9][0-9]{3}$", name);
            Assert.Equal(name, PlayerId.GetDefaultName());
            Assert.Equal(name, PlayerId.LocalName);
            PlayerId.LocalName = "Ann";
            Assert.Equal("Ann", PlayerId.LocalName);
        }

        [Fact]
        public void SaveAssetParsesItsTextOnce()
        {
            var asset = ScriptableObject.CreateInstance<SaveAsset>();
            asset.JsonText = new DataGameObject { ObjectId = "Unit" }.WriteToString();
            var data = Assert.IsType<DataGameObject>(asset.Data);
            Assert.Equal("Unit", data.ObjectId);
            // After the first parse, clearing JsonText does not change Data; the parsed object is
            // kept.
            asset.JsonText = null;
            Assert.Same(data, asset.Data);
        }

        [Fact]
        public void DataGameObjectQueries()
        {
            var objects = new DataExplicitGameObjects();
            // GetOrAdd returns the existing entry for a known id instead of adding a duplicate.
            DataGameObject unit = objects.GetOrAdd("Unit");
            Assert.Same(unit, objects.GetOrAdd("Unit"));
            Assert.Null(unit.GetComponent<DataTransform>());

            var transform = unit.GetOrAddComponent<DataTransform>();
            unit.Add(new DataUserColor());
            Assert.Same(transform, unit.GetOrAddComponent<DataTransform>());
            Assert.True(unit.TryGetComponentIndex(out DataUserColor _, out int index));
            // Component indexes follow insertion order: the transform is 0 and the color is 1.
            Assert.Equal(1, index);

            objects.GetOrAdd("Other");
            Assert.True(objects.TryGetIndex("Other", out index));
            Assert.Equal(1, index);
            // Remove hands back the removed entry; a second removal of the same id returns false.
            Assert.True(objects.Remove("Unit", out var removed));
            Assert.Same(unit, removed);
            Assert.Null(objects.Get("Unit"));
            Assert.False(objects.Remove("Unit", out _));
        }
    }
}
