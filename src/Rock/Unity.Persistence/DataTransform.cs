using UnityEngine;

/// <summary>
/// Saved world position and rotation of a transform.
/// </summary>
public class DataTransform : DataComponent
{
    public Vector3 Position;
    public Quaternion Rotation;
}
