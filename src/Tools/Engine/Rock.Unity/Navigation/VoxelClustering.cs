using System.Collections.Generic;

/// <summary>
/// A set of voxels, turned into boxes whose union is exactly the set.
/// </summary>
public class VoxelClustering
{
    public enum Method
    {
        /// <summary>Runs along X.</summary>
        ExtraSimple,
        /// <summary>Runs along X grown into rectangles along Y.</summary>
        Fast,
        /// <summary>Rectangles grown into boxes along Z.</summary>
        Optimized,
    }

    static readonly Vector3I[] s_neighbours = { Vector3I.UnitX, -1 * Vector3I.UnitX, Vector3I.UnitY, -1 * Vector3I.UnitY, Vector3I.UnitZ, -1 * Vector3I.UnitZ };

    readonly HashSet<Vector3I> m_voxels;

    public VoxelClustering(int capacity)
    {
        m_voxels = new HashSet<Vector3I>(capacity);
    }

    public void AddInput(Vector3I voxel)
    {
        m_voxels.Add(voxel);
    }

    /// <summary>Adds every voxel of the inclusive box.</summary>
    public void AddInput(BoundsI box)
    {
        m_voxels.UnionWith(Voxels(box));
    }

    /// <summary>Removes, layers times, the voxels on the outside of the volume (a missing neighbour).</summary>
    public void Shave(int layers)
    {
        for (var i = 0; i < layers; i++)
        {
            var outside = new List<Vector3I>();
            foreach (var voxel in m_voxels)
            {
                foreach (var step in s_neighbours)
                {
                    if (!m_voxels.Contains(voxel + step))
                    {
                        outside.Add(voxel);
                        break;
                    }
                }
            }
            m_voxels.ExceptWith(outside);
        }
    }

    /// <summary>
    /// Boxes covering exactly the voxels: each box grows from the lowest free voxel along the axes that the method
    /// allows; for Fast and Optimized, mergeIterations passes then join boxes that share a whole face.
    /// </summary>
    public List<BoundsI> FindSegments(Method method, int mergeIterations)
    {
        var voxels = new List<Vector3I>(m_voxels);
        voxels.Sort((a, b) => a.z != b.z ? a.z.CompareTo(b.z) : a.y != b.y ? a.y.CompareTo(b.y) : a.x.CompareTo(b.x));
        var free = new HashSet<Vector3I>(m_voxels);
        var boxes = new List<BoundsI>();
        foreach (var start in voxels)
        {
            if (!free.Contains(start))
            {
                continue;
            }
            var box = new BoundsI(start, start);
            while (IsFree(free, box, 0))
            {
                box.Max.x++;
            }
            while (method != Method.ExtraSimple && IsFree(free, box, 1))
            {
                box.Max.y++;
            }
            while (method == Method.Optimized && IsFree(free, box, 2))
            {
                box.Max.z++;
            }
            free.ExceptWith(Voxels(box));
            boxes.Add(box);
        }
        for (var i = 0; i < mergeIterations && method != Method.ExtraSimple && Merge(boxes); i++)
        {
        }
        return boxes;
    }

    /// <summary>Whether the layer just past the box's max side along axis is all free.</summary>
    static bool IsFree(HashSet<Vector3I> free, BoundsI box, int axis)
    {
        var layer = box;
        SetAxis(ref layer.Min, axis, GetAxis(box.Max, axis) + 1);
        SetAxis(ref layer.Max, axis, GetAxis(box.Max, axis) + 1);
        foreach (var voxel in Voxels(layer))
        {
            if (!free.Contains(voxel))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>Every voxel of the inclusive box.</summary>
    static IEnumerable<Vector3I> Voxels(BoundsI box)
    {
        for (var x = box.Min.x; x <= box.Max.x; x++)
        {
            for (var y = box.Min.y; y <= box.Max.y; y++)
            {
                for (var z = box.Min.z; z <= box.Max.z; z++)
                {
                    yield return new Vector3I(x, y, z);
                }
            }
        }
    }

    /// <summary>One pass joining pairs of boxes that touch along an axis with the same extent on the other two.</summary>
    static bool Merge(List<BoundsI> boxes)
    {
        var merged = false;
        for (var i = 0; i < boxes.Count; i++)
        {
            for (var j = boxes.Count - 1; j > i; j--)
            {
                for (var axis = 0; axis < 3; axis++)
                {
                    BoundsI a = boxes[i], b = boxes[j];
                    if (GetAxis(a.Max, axis) + 1 == GetAxis(b.Min, axis) || GetAxis(b.Max, axis) + 1 == GetAxis(a.Min, axis))
                    {
                        var sameFace = true;
                        for (var other = 0; other < 3; other++)
                        {
                            sameFace &= other == axis || (GetAxis(a.Min, other) == GetAxis(b.Min, other) && GetAxis(a.Max, other) == GetAxis(b.Max, other));
                        }
                        if (sameFace)
                        {
                            SetAxis(ref a.Min, axis, System.Math.Min(GetAxis(a.Min, axis), GetAxis(b.Min, axis)));
                            SetAxis(ref a.Max, axis, System.Math.Max(GetAxis(a.Max, axis), GetAxis(b.Max, axis)));
                            boxes[i] = a;
                            boxes.RemoveAt(j);
                            merged = true;
                            break;
                        }
                    }
                }
            }
        }
        return merged;
    }

    static int GetAxis(Vector3I v, int axis)
    {
        return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
    }

    static void SetAxis(ref Vector3I v, int axis, int value)
    {
        if (axis == 0)
        {
            v.x = value;
        }
        else if (axis == 1)
        {
            v.y = value;
        }
        else
        {
            v.z = value;
        }
    }
}
