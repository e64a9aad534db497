/*
 * Draws Unity gizmo wireframes: arcs, pie wedges, circles, capsules and a point-to-plane
 * projection. Each method draws right away with Gizmos.DrawLine or DrawWireSphere. The circle and
 * arc methods build their outlines by rotating one offset vector about an axis in fixed angle
 * steps. DrawCapsule and DrawPointProjection reuse DrawCircle, and DrawPointProjection also
 * changes Gizmos.color.
 */
using UnityEngine;

public static class GizmoExtension
{
    /// <summary>
    /// Both step counts are floats, so dividing by them gives fractional results instead of integer
    /// division.
    /// </summary>
    const float CircleSteps = 32;
    const float ArcSteps = 25;

    public static void DrawArc(Vector3 center, Vector3 direction, Vector3 up, float startAngle, float endAngle, float stepCount = ArcSteps)
    {
        // Angles are in degrees because they go to Quaternion.AngleAxis, so 0 to 90 over 25 steps
        // gives 3.6° per segment.
        float angle = (endAngle - startAngle) / stepCount;

        Vector3 p1 = Quaternion.AngleAxis(startAngle, up) * direction;
        // p1 starts at the start angle, and each pass joins it to the next rotated point, so the
        // segments form one connected polyline.
        for (int i = 0; i <= stepCount; ++i)
        {
            Vector3 p2 = Quaternion.AngleAxis(startAngle + angle * i, up) * direction;
            Gizmos.DrawLine(center + p1, center + p2);
            p1 = p2;
        }
    }

    public static void DrawSemiCircle(Vector3 center, Vector3 direction, Vector3 up, float startAngle, float endAngle, float stepCount = ArcSteps)
    {
        float angle = (endAngle - startAngle) / stepCount;

        Vector3 p1 = Quaternion.AngleAxis(startAngle, up) * direction;
        // Spokes from the center to both ends of the arc close it into a pie wedge.
        Gizmos.DrawLine(center, center + p1);
        for (int i = 0; i <= stepCount; ++i)
        {
            Vector3 p2 = Quaternion.AngleAxis(startAngle + angle * i, up) * direction;
            Gizmos.DrawLine(center + p1, center + p2);
            p1 = p2;
        }

        Gizmos.DrawLine(center, center + p1);
    }

    public static void DrawCircle(Vector3 center, Vector3 up, float radius, float stepCount = CircleSteps)
    {
        // With the default 32 steps, each segment spans 11.25°.
        float angle = 360.0f / stepCount;

        // The radius vector comes from up.Perpendicular(), normalized and then scaled by radius.
        // Every point on the circle is this vector rotated about up.
        Vector3 direction = up.Perpendicular().normalized * radius;
        Vector3 p1 = direction;

        for (int i = 0; i <= stepCount; ++i)
        {
            Vector3 p2 = Quaternion.AngleAxis(i * angle, up) * direction;
            Gizmos.DrawLine(center + p1, center + p2);
            p1 = p2;
        }
    }

    public static void DrawCapsuleFast(Vector3 point0, Vector3 point1, float radius)
    {
        Gizmos.DrawWireSphere(point0, radius);

        // Skip the rest when the capsule is actually just a sphere
        if (point0 != point1)
        {
            Gizmos.DrawWireSphere(point1, radius);

            // Calculate vector from point 0 to point 1
            Vector3 capsuleRight = (point1 - point0).normalized * radius;

            // Calculate cross vector 1
            Vector3 capsuleUp = Vector3.Slerp(capsuleRight, -capsuleRight, 0.5f);

            // Calculate cross vector 2
            Vector3 capsuleForward = Vector3.Cross(capsuleRight, capsuleUp).normalized * radius;

            // Draw lines along the edges
            Gizmos.DrawLine(point0 + capsuleForward, point1 + capsuleForward);
            Gizmos.DrawLine(point0 - capsuleForward, point1 - capsuleForward);
            Gizmos.DrawLine(point0 + capsuleUp, point1 + capsuleUp);
            Gizmos.DrawLine(point0 - capsuleUp, point1 - capsuleUp);
        }
    }

    public static void DrawCapsule(Vector3 point0, Vector3 point1, float radius)
    {
        // Special case when both points are in the same position
        if (point0 == point1)
        {
            Gizmos.DrawWireSphere(point0, radius);
            return;
        }

        // Calculate vector from point 0 to point 1
        Vector3 capsuleRight = (point1 - point0).normalized * radius;

        // Calculate cross vector 1
        Vector3 capsuleUp = Vector3.Slerp(capsuleRight, -capsuleRight, 0.5f);

        // Calculate cross vector 2
        Vector3 capsuleForward = Vector3.Cross(capsuleRight, capsuleUp).normalized * radius;

        // Render circles around end points
        DrawCircle(point0, capsuleRight, radius);
        // The end circle is drawn around the axis direction, so it rings the capsule's waist at
        // each end.
        DrawCircle(point1, -capsuleRight, radius);

        // Draw lines along the edges
        Gizmos.DrawLine(point0 + capsuleForward, point1 + capsuleForward);
        Gizmos.DrawLine(point0 - capsuleForward, point1 - capsuleForward);
        Gizmos.DrawLine(point0 + capsuleUp, point1 + capsuleUp);
        Gizmos.DrawLine(point0 - capsuleUp, point1 - capsuleUp);

        // Render semi-circles around end points
        for (int i = 1; i <= ArcSteps; ++i)
        {
            // Since ArcSteps is a float, i / ArcSteps runs from 0.04 to 1. Each Slerp sweeps a
            // side vector a quarter turn toward -capsuleRight, which bulges the cap outward past
            // point0. The four quarter arcs make two crossing half-circles.
            Gizmos.DrawLine(Vector3.Slerp(capsuleForward, -capsuleRight, i / ArcSteps) + point0, Vector3.Slerp(capsuleForward, -capsuleRight, (i - 1) / ArcSteps) + point0);
            Gizmos.DrawLine(Vector3.Slerp(-capsuleForward, -capsuleRight, i / ArcSteps) + point0, Vector3.Slerp(-capsuleForward, -capsuleRight, (i - 1) / ArcSteps) + point0);
            Gizmos.DrawLine(Vector3.Slerp(capsuleUp, -capsuleRight, i / ArcSteps) + point0, Vector3.Slerp(capsuleUp, -capsuleRight, (i - 1) / ArcSteps) + point0);
            Gizmos.DrawLine(Vector3.Slerp(-capsuleUp, -capsuleRight, i / ArcSteps) + point0, Vector3.Slerp(-capsuleUp, -capsuleRight, (i - 1) / ArcSteps) + point0);

            // These caps at point1 bend toward +capsuleRight, away from point0.
            Gizmos.DrawLine(Vector3.Slerp(capsuleForward, capsuleRight, i / ArcSteps) + point1, Vector3.Slerp(capsuleForward, capsuleRight, (i - 1) / ArcSteps) + point1);
            Gizmos.DrawLine(Vector3.Slerp(-capsuleForward, capsuleRight, i / ArcSteps) + point1, Vector3.Slerp(-capsuleForward, capsuleRight, (i - 1) / ArcSteps) + point1);
            Gizmos.DrawLine(Vector3.Slerp(capsuleUp, capsuleRight, i / ArcSteps) + point1, Vector3.Slerp(capsuleUp, capsuleRight, (i - 1) / ArcSteps) + point1);
            Gizmos.DrawLine(Vector3.Slerp(-capsuleUp, capsuleRight, i / ArcSteps) + point1, Vector3.Slerp(-capsuleUp, capsuleRight, (i - 1) / ArcSteps) + point1);
        }
    }

    public static void DrawPointProjection(Vector3 origin, Vector3 point, Vector3 normal, Color projectionColor, Color pointColor, Color offsetColor, float circleRadius = 1.0f, float circleSteps = 16.0f)
    {
        Vector3 localPoint = point - origin;
        // This is the part of the offset that lies along normal. It is only the true component
        // when normal has unit length. Example: origin at zero, point (2,3,0) and normal (0,1,0)
        // give (0,3,0).
        Vector3 parallelVector = Vector3.Dot(normal, localPoint) * normal;
        // Subtracting that part drops the point onto the plane through origin, so the example
        // gives (2,0,0).
        Vector3 perpendicularVector = point - parallelVector;

        Gizmos.color = pointColor;
        GizmoExtension.DrawCircle(point, normal, circleRadius, circleSteps);
        Gizmos.DrawLine(perpendicularVector, point);

        Gizmos.color = offsetColor;
        Gizmos.DrawLine(origin, point);

        // Gizmos.color is not restored, so it stays projectionColor after the call.
        Gizmos.color = projectionColor;
        Gizmos.DrawLine(origin, perpendicularVector);
        GizmoExtension.DrawCircle(perpendicularVector, normal, circleRadius, circleSteps);
    }
}
