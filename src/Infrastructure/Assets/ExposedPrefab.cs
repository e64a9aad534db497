using Rock;
using Rock.Unity;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;

/// <summary>Defines an asset that can be looked up with it's ID during deserialization.</summary>
/// <remarks>
/// This class can be utilized to create custom network prefabs from assets.
/// The prefabs that are managed can be differet from assets that defined this data (that should be avoided).
/// This approach allows to adjust scene objects and specialize them for different platforms.
/// For example, servers, might not need special post-processing, only a basic prefab.
/// 
/// DESIGN NOTE:
/// This design allows compatibility and keeps well with the framework so format can be easily changed without
/// changing other classes which would rely on this format.
/// </remarks>
[DisallowMultipleComponent]
public class ExposedPrefab : MonoBehaviour
{
    public const string TagLabel = "Exposed";
    [SerializeField, ReadOnlyField] private GUID m_assetId;
    public GUID AssetId => m_assetId;

    public static void SetAssetId(ExposedPrefab exposedPrefab, GUID assetId)
    {
        exposedPrefab.m_assetId = assetId;
    }

    public static string Serialize(ExposedPrefab exposedPrefab)
    {
        if (!RuntimeAssetDatabase.ContainsInstance(exposedPrefab))
            Debug.LogError($"ExposedPrefab not found in database: {exposedPrefab.m_assetId}, {exposedPrefab.gameObject.name}", exposedPrefab.gameObject);
        return $"{exposedPrefab.m_assetId.ToString()}, {exposedPrefab.gameObject.name}";
        
    }

    public static ExposedPrefab Deserialize(string serializedValue)
    {
        if (!RuntimeAssetDatabase.TryGetPrefab(GUID.Parse(serializedValue), out ExposedPrefab prefab))
        {
            Debug.LogErrorFormat("ExposedPrefab not found in database: {0}", serializedValue);
            return null;
        }
        return prefab;
    }
}
