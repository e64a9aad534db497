// Stand-in for the UNet fork's UnityEngine.Networking.DefaultPrefabSpawner: maps spawned objects to asset ids and back for the spawn messages.
namespace UnityEngine.Networking
{
    /// <summary>The server asks GetAssetId for each spawn message; the client asks GetPrefab which prefab to instantiate.</summary>
    public abstract class DefaultPrefabSpawner
    {
        public static DefaultPrefabSpawner Instance { get; set; }

        protected internal abstract NetworkHash128 GetAssetId(NetworkIdentity identity);

        protected internal abstract NetworkIdentity GetPrefab(NetworkHash128 assetId);
    }
}
