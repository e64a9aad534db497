/*
 * Holds a 2D affine transform as a 2x2 linear part (m11 to m22) plus a translation row (m31, m32).
 * Factories build translation, rotation and scaling, and the product composes transforms in the
 * order they are applied.
 */
using System;
using UnityEngine;

/// <summary>2D affine transform for row vectors: v' = v * M, so a * b applies a first, then b.</summary>
[Serializable]
public struct Matrix3x2
{
    public float m11;
    public float m12;
    public float m21;
    public float m22;
    public float m31;
    public float m32;

    public static Matrix3x2 Identity => new Matrix3x2(1, 0, 0, 1, 0, 0);

    public Matrix3x2(float m11, float m12, float m21, float m22, float m31, float m32)
    {
        this.m11 = m11;
        this.m12 = m12;
        this.m21 = m21;
        this.m22 = m22;
        this.m31 = m31;
        this.m32 = m32;
    }

    public static Matrix3x2 Translation(Vector2 offset) => new Matrix3x2(1, 0, 0, 1, offset.x, offset.y);

    /// <summary>Counter-clockwise rotation about the origin.</summary>
    public static Matrix3x2 Rotation(float radians)
    {
        var cos = (float)Math.Cos(radians);
        var sin = (float)Math.Sin(radians);
        // The point (1, 0) maps to (cos, sin), so a positive angle turns counter-clockwise.
        return new Matrix3x2(cos, sin, -sin, cos, 0, 0);
    }

    public static Matrix3x2 Scaling(Vector2 scale) => new Matrix3x2(scale.x, 0, 0, scale.y, 0, 0);

    public static Matrix3x2 operator *(Matrix3x2 a, Matrix3x2 b)
    {
        // The translation row of a passes through b's linear part before b's offset is added. For
        // example, Translation((1,0)) * Rotation(π/2) moves (0,0) to (1,0) and then to (0,1).
        return new Matrix3x2(
            a.m11 * b.m11 + a.m12 * b.m21, a.m11 * b.m12 + a.m12 * b.m22,
            a.m21 * b.m11 + a.m22 * b.m21, a.m21 * b.m12 + a.m22 * b.m22,
            a.m31 * b.m11 + a.m32 * b.m21 + b.m31, a.m31 * b.m12 + a.m32 * b.m22 + b.m32);
    }
}
