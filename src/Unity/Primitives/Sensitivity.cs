/*
 * Holds a sensitivity for each axis, where the sign carries inversion: a negative x or y means
 * that axis is inverted, and the With methods change either the magnitude or the sign while
 * keeping the other.
 */
using System;
using UnityEngine;

[Serializable]
public struct Sensitivity
{
    public static readonly Sensitivity One = new(1.0f, 1.0f);
    public float x;
    public float y;

    public Vector2 AbsoluteValue => new(Mathf.Abs(x), Mathf.Abs(y));

    public Vector2 Value => new(x, y);

    public bool InvertX => x < 0;

    public bool InvertY => y < 0;

    public Sensitivity(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public Sensitivity WithSensitivity(float sensitivity) => WithSensitivity(sensitivity, sensitivity);

    public Sensitivity WithSensitivity(float x, float y)
    {
        // The current sign of each axis is kept: with x = -2, WithSensitivity(3) yields x = -3.
        var prefixX = this.x < 0 ? -1 : 1;
        var prefixY = this.y < 0 ? -1 : 1;
        return new Sensitivity(x * prefixX, y * prefixY);
    }

    public Sensitivity WithInvert(bool invertX, bool invertY) => WithInvertX(invertX).WithInvertY(invertY);

    /// <summary>
    /// The magnitude is kept and only the sign is set: x = -2 with WithInvertX(false) yields 2.
    /// </summary>
    public Sensitivity WithInvertX(bool invertX) => new(Mathf.Abs(x) * (invertX ? -1 : 1), y);

    public Sensitivity WithInvertY(bool invertY) => new(x, Mathf.Abs(y) * (invertY ? -1 : 1));
}
