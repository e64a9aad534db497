/*
 * At startup, replaces the shared spawner instance with one that identifies network prefabs by the
 * asset GUID of their ExposedPrefab component and finds them in RuntimeAssetDatabase when
 * spawning.
 */
using System;
using Rock;
using UnityEngine;
using UnityEngine.Networking;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

/// <summary>Spawning from assets.</summary>
public class ExposedPrefabSpawner : DefaultPrefabSpawner
{
    [RuntimeInitializeOnLoadMethod]
    static void Init()
    {
        // Assigns the shared Instance, so spawns from then on use this lookup.
        Instance = new ExposedPrefabSpawner();
    }

    protected override NetworkHash128 GetAssetId(NetworkIdentity identity)
    {
        // An identity without ExposedPrefab gets GUID.Empty as its asset id.
        return identity.TryGetComponent(out ExposedPrefab exposedPrefab) ? exposedPrefab.AssetId : GUID.Empty;
    }

    protected override NetworkIdentity GetPrefab(NetworkHash128 assetId)
    {
        if (RuntimeAssetDatabase.TryGetPrefab(assetId, out GameObject prefab) && prefab.TryGetComponent(out NetworkIdentity networkIdentity))
        {
            return networkIdentity;
        }
        
        // Logs only when a prefab was found but lacks a NetworkIdentity; an unknown id returns
        // null without logging.
        if (prefab != null && LogFilter.logError)
        {
            Debug.LogError($"Prefab for spawn does not have network identity {prefab.name}, assetId: {assetId}", prefab);
        }

        return null;
    }
}
