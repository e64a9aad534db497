/*
 * Integer 3D vector with componentwise arithmetic, value equality and hashing, so it can key hash
 * sets and dictionaries, and with conversions to and from Unity's float Vector3.
 */
using System;
using UnityEngine;

/// <summary>Vector of three ints: a grid cell or an axis direction.</summary>
[Serializable]
public struct Vector3I : IEquatable<Vector3I>
{
    public int x;
    public int y;
    public int z;

    public static Vector3I UnitX => new Vector3I(1, 0, 0);
    public static Vector3I UnitY => new Vector3I(0, 1, 0);
    public static Vector3I UnitZ => new Vector3I(0, 0, 1);

    public Vector3I(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    /// <summary>
    /// Floor rounds toward negative infinity before the cast, so -0.5 gives -1 where a plain cast
    /// would give 0. Round uses Mathf.RoundToInt, which sends halves to the even integer: (2.5,
    /// 3.5, -0.5) gives (2, 4, 0).
    /// </summary>
    public static Vector3I Floor(Vector3 v) => new Vector3I((int)Math.Floor(v.x), (int)Math.Floor(v.y), (int)Math.Floor(v.z));
    public static Vector3I Ceil(Vector3 v) => new Vector3I(Mathf.CeilToInt(v.x), Mathf.CeilToInt(v.y), Mathf.CeilToInt(v.z));
    public static Vector3I Round(Vector3 v) => new Vector3I(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y), Mathf.RoundToInt(v.z));

    public static Vector3I operator +(Vector3I a, Vector3I b) => new Vector3I(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3I operator -(Vector3I a, Vector3I b) => new Vector3I(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3I operator +(Vector3I a, int b) => new Vector3I(a.x + b, a.y + b, a.z + b);
    public static Vector3I operator *(int a, Vector3I b) => new Vector3I(a * b.x, a * b.y, a * b.z);
    /// <summary>
    /// Scaling by a float leaves the integer grid and returns a float Vector3.
    /// </summary>
    public static Vector3 operator *(Vector3I a, float b) => new Vector3(a.x * b, a.y * b, a.z * b);

    public static bool operator ==(Vector3I a, Vector3I b) => a.x == b.x && a.y == b.y && a.z == b.z;
    public static bool operator !=(Vector3I a, Vector3I b) => !(a == b);

    public static implicit operator Vector3(Vector3I v) => new Vector3(v.x, v.y, v.z);

    public bool Equals(Vector3I other) => this == other;
    public override bool Equals(object obj) => obj is Vector3I other && this == other;
    /// <summary>
    /// Hashes the same three components that == compares, so equal vectors hash alike.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(x, y, z);
    public override string ToString() => $"({x}, {y}, {z})";
}
