/*
 * Tests asset access helpers. It covers a prefab singleton cache that keeps one instance for each
 * prefab, a named asset store with case-insensitive, type-checked lookups, streaming asset
 * references resolved through a GUID-to-path database installed as the global config, and editor
 * asset references built from an asset.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class AssetAccessTests
    {
        [Fact]
        public void PrefabSingletonCacheInstantiatesOncePerPrefab()
        {
            Host.Reset();
            // Adding the component makes it the cache that PrefabSingletonCache.Instance returns.
            var cache = new GameObject("cache").AddComponent<PrefabSingletonCache>();
            var prefab = new GameObject("Panel");
            var light = new GameObject("Light").AddComponent<ExposedPrefab>();

            // The first request for a prefab creates an instance and reports created as true;
            // later requests return that same instance with created false.
            var first = PrefabSingletonCache.Instance.GetPrefabInstance(prefab, out bool created);
            var again = cache.GetPrefabInstance(prefab, out bool createdAgain);
            // The component overload also returns a cached copy rather than the prefab, and
            // repeated calls give the same component.
            var component = cache.GetPrefabInstance(light);

            Assert.Same(cache, PrefabSingletonCache.Instance);
            Assert.NotSame(prefab, first);
            Assert.Same(first, again);
            Assert.True(created);
            Assert.False(createdAgain);
            Assert.NotSame(light, component);
            Assert.Same(component, cache.GetPrefabInstance(light));

            // Destroying the cache's GameObject leaves the singleton uninitialized.
            UnityEngine.Object.DestroyImmediate(cache.gameObject);
            Assert.False(PrefabSingletonCache.IsInitialized);
        }

        [Fact]
        public void NamedAssetsAreFoundCaseInsensitivelyWhenOfTheAskedType()
        {
            var item = ScriptableObject.CreateInstance<TestItem>();
            NamedAssetStorage.SetAsset("MainMenu", new LazyLoadReference<TestItem>(item));
            // A reference to nothing can be stored under a name, but TryGet treats it as absent.
            NamedAssetStorage.SetAsset("Empty", new LazyLoadReference<TestItem>(null));

            // Names match regardless of letter case.
            Assert.True(NamedAssetStorage.TryGet("mainmenu", out TestItem found) && found == item);
            Assert.Same(item, NamedAssetStorage.GetValueOrDefault<ScriptableObject>("MAINMENU"));
            // The stored asset is a TestItem, so asking for TestWeapon under the same name yields
            // null instead of a cast failure.
            Assert.Null(NamedAssetStorage.GetValueOrDefault<TestWeapon>("MainMenu"));
            Assert.False(NamedAssetStorage.TryGet("Empty", out TestItem _));
            Assert.False(NamedAssetStorage.TryGet("Missing", out TestItem _));
        }

        [Fact]
        public void StreamingAssetReferenceResolvesItsPathThroughTheConfiguredDatabase()
        {
            Host.Reset();
            var guid = GUID.Create();
            var db = ScriptableObject.CreateInstance<StreamingAssetDatabase>();
            // Set writes the serialized m_assets array. OnAfterDeserialize rebuilds the lookup
            // from it, which is why every Set below is followed by that call.
            db.Set("m_assets", new[] { new StreamingAssetDatabase.Element { Guid = guid, Path = "Backgrounds/sky.png" } });
            ((ISerializationCallbackReceiver)db).OnAfterDeserialize();
            GlobalConfig<StreamingAssetDatabase>.Value = db;

            // FullPath joins Application.streamingAssetsPath with the stored relative path. An
            // unknown GUID or a default reference gives null.
            Assert.Equal(Path.Combine(Application.streamingAssetsPath, "Backgrounds/sky.png"), new StreamingAssetReference { Guid = guid }.FullPath);
            Assert.Null(new StreamingAssetReference { Guid = GUID.Create() }.FullPath);
            Assert.Null(new StreamingAssetReference().FullPath);

            var moved = GUID.Create();
            // Replacing the entries drops the old GUID, so references to it stop resolving while
            // the new GUID resolves to its path.
            db.Set("m_assets", new[] { new StreamingAssetDatabase.Element { Guid = moved, Path = "Backgrounds/sea.png" } });
            ((ISerializationCallbackReceiver)db).OnAfterDeserialize();

            Assert.Null(new StreamingAssetReference { Guid = guid }.FullPath);
            Assert.Equal(Path.Combine(Application.streamingAssetsPath, "Backgrounds/sea.png"), new StreamingAssetReference { Guid = moved }.FullPath);
        }

        [Fact]
        public void EditorAssetReferenceHoldsTheGivenAsset()
        {
            var item = ScriptableObject.CreateInstance<TestItem>();
            // Converting an asset directly into a reference stores that asset.
            EditorAssetReference<TestItem> reference = item;

            Assert.Same(item, reference.Asset);
            Assert.True(reference.Guid.IsZero);
            // A reference that holds an asset reports not null, and a default reference reports
            // null.
            Assert.False(((INullable)reference).IsNull);
            Assert.True(((INullable)default(EditorAssetReference<TestItem>)).IsNull);
        }
    }
}
