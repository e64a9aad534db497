/*
 * Wraps an asset of type T: Asset returns the instance given to the constructor or implicit
 * conversion, and the INullable check is true when that instance is null.
 */
using Rock.Unity;
using System;
using Rock;
using UnityEngine;

/// <summary>
/// Reference to an asset that is resolved by guid in the editor.
/// </summary>
[Serializable]
public struct EditorAssetReference<T> : INullable where T : UnityEngine.Object {
    public const string GuidPropertyName = "m_guid";

    [SerializeField, ReadOnlyField]
    private GUID m_guid;
    private T m_instance;

    public GUID Guid {
        get { return m_guid; }
    }

    public T Asset {
        get { return GetAsset(); }
    }

    bool INullable.IsNull {
        get { return Asset == null; }
    }

    public EditorAssetReference(T asset) {
        m_instance = asset;
        // A struct constructor must assign every field, so the GUID is set to its default.
        m_guid = default;
    }

    public static implicit operator EditorAssetReference<T>(T asset) {
        return new EditorAssetReference<T>(asset);
    }

    private T GetAsset() {
        return m_instance;
    }
}
