using UnityEngine;

/// <summary>
/// Saved state of a dynamically spawned object: its prefab (ObjectId) and world position and rotation.
/// </summary>
public class DataDynamicGameObject : DataInstantiatedPrefab
{
    public Vector3 Position;
    public Quaternion Rotation;

    /// <summary>
    /// Rotation normalized, identity when it is zero or not finite.
    /// </summary>
    public Quaternion SafeRotation
    {
        get => float.IsFinite(Quaternion.Dot(Rotation, Rotation)) ? Quaternion.Normalize(Rotation) : Quaternion.identity;
    }
}
