/*
 * Builds a 2D affine matrix from RotationFlags by multiplying in a quarter turn, a half turn, an X
 * flip and a Y flip, in that order, for each flag whose bits are all set. Combined flags are
 * applied together, so both rotations set give three quarter turns.
 */
using UnityEngine;


public static class RotationFlagsExtensions
{
    public static Matrix3x2 ToMatrix(this RotationFlags flags, Vector2 center) => Matrix3x2.Translation(-center) * ToMatrix(flags) * Matrix3x2.Translation(center);
    public static Matrix3x2 ToMatrix(this RotationFlags flags)
    {
        Matrix3x2 result = Matrix3x2.Identity;

        if ((flags & RotationFlags.Rotate90) == RotationFlags.Rotate90)
            result *= Matrix3x2.Rotation(Mathf.PI * 0.5f);
        if ((flags & RotationFlags.Rotate180) == RotationFlags.Rotate180)
            result *= Matrix3x2.Rotation(Mathf.PI);
        if ((flags & RotationFlags.FlipX) == RotationFlags.FlipX)
            result *= Matrix3x2.Scaling(new Vector2(-1.0f, +1.0f));
        if ((flags & RotationFlags.FlipY) == RotationFlags.FlipY)
            result *= Matrix3x2.Scaling(new Vector2(+1.0f, -1.0f));

        return result;
    }
}
