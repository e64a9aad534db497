using System;
using UnityEngine;

public static class Vector3Extensions
{
    /// <summary>The part of v perpendicular to normal, normalized.</summary>
    public static Vector3 Orthonormalize(this Vector3 v, Vector3 normal)
    {
        var n = normal.normalized;
        return (v - Vector3.Dot(v, n) * n).normalized;
    }

    /// <summary>Each component rounded to the given number of decimals.</summary>
    public static Vector3 Round(this Vector3 v, int digits)
    {
        return new Vector3((float)Math.Round(v.x, digits), (float)Math.Round(v.y, digits), (float)Math.Round(v.z, digits));
    }

    public static Vector2 GetXY(this Vector3 v) => new Vector2(v.x, v.y);

    /// <summary>A vector perpendicular to v: its cross with the axis v is least aligned with.</summary>
    public static Vector3 Perpendicular(this Vector3 v)
    {
        var ax = Math.Abs(v.x);
        var ay = Math.Abs(v.y);
        var az = Math.Abs(v.z);
        var axis = ax <= ay && ax <= az ? Vector3.right : (ay <= az ? Vector3.up : Vector3.forward);
        return Vector3.Cross(v, axis);
    }

    public static bool IsValid(this Vector3 v) => float.IsFinite(v.x) && float.IsFinite(v.y) && float.IsFinite(v.z);
}
