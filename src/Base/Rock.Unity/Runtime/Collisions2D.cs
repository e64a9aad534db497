/*
 * Intersects a line or ray with a circle; the ray test reuses the line test's two distances and
 * keeps only hits ahead of the origin.
 */
using UnityEngine;

public static class Collisions2D
{
    public static bool LineIntersectsCircle(in Vector2 linePt, in Vector2 lineDir,
        in Vector2 circleCenter, float circleRadius,
        out float d0, out float d1)
    {
        var q = linePt - circleCenter;
        var QD = Vector2.Dot(q, lineDir);
        var QQR0 = Vector2.Dot(q, q) - circleRadius * circleRadius;

        // The quadratic's discriminant assumes lineDir has unit length. For example, point (0,0),
        // direction (1,0) and circle (5,0) with radius 1 give det 1, d0 4 and d1 6.
        var det = QD * QD - QQR0;
        if (det < 0)
        {
            d0 = 0;
            d1 = 0;
            return false;
        }


        var detSqrt = (float)System.Math.Sqrt(det);
        d0 = -QD - detSqrt;
        d1 = -QD + detSqrt;
        return true;
    }

    public static bool RayIntersectsCircle(in Vector2 rayPt, in Vector2 rayDir,
        in Vector2 circleCenter, float circleRadius,
        out float distance)
    {
        if (LineIntersectsCircle(rayPt, rayDir, circleCenter, circleRadius, out distance, out float t1) && t1 > 0)
        {
            // If d0 is not positive, the origin is inside the circle, so the far hit t1 is used.
            distance = distance > 0 ? distance : t1;
            return true;
        }

        return false;
    }
}
