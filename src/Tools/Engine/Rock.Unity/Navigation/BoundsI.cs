using System;
using UnityEngine;

/// <summary>Box of voxels from Min to Max, both inclusive; voxel i is centred at i * voxelSize.</summary>
[Serializable]
public struct BoundsI
{
    public Vector3I Min;
    public Vector3I Max;

    public Vector3I Size => Max - Min;
    public Vector3 Center => (Min + Max) * 0.5f;

    public BoundsI(Vector3I min, Vector3I max)
    {
        Min = min;
        Max = max;
    }
}
