using UnityEngine;

/// <summary>
/// Voxel boxes in voxel units: voxel i is centred at i * VoxelSize in the owner's local space.
/// </summary>
public class VoxelDataAsset : ScriptableObject
{
    /// <summary>
    /// Starts as a shared empty array rather than null; the setter still accepts null.
    /// </summary>
    [SerializeField]
    BoundsI[] m_boxes = EmptyArray<BoundsI>.Value;
    [SerializeField]
    float m_voxelSize = 1;

    public BoundsI[] Boxes
    {
        get { return m_boxes; }
        set { m_boxes = value; }
    }

    public float VoxelSize
    {
        get { return m_voxelSize; }
        set { m_voxelSize = value; }
    }
}
