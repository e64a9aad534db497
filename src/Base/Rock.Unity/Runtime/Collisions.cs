/*
 * Geometric intersection and closest-point queries on Unity vectors, all static and without shared
 * state, so calls can happen in any order. Each ray query returns a hit flag with a distance
 * measured in multiples of the direction vector. Some are built from others: the ray-sphere test
 * uses the line-sphere roots, the capsule test falls back to the sphere test for a zero-length
 * segment, the ray-circle test uses the plane raycast, and the closest-point midpoint uses the
 * two-line parameters. The box-triangle test uses the three-value Max and Min helpers for its
 * separating-axis checks.
 */
using System;
using UnityEngine;

public static class Collisions
{
    /// <summary>
    /// Which part of a capsule a ray struck; Interior means the ray starts inside the capsule and
    /// is reported at distance 0.
    /// </summary>
    public enum CapsuleHitResult
    {
        NoHit = 0,
        CapA = 1,
        Body = 2,
        CapB = 3,
        Interior = 4,
    }

    public static bool LineIntersectsSphere(in Vector3 linePt, in Vector3 lineDir,
        in Vector3 sphereCenter, float sphereRadius,
        out float d0, out float d1)
    {
        // Solves |q + t·dir|² = R² with the t² coefficient taken as 1, so lineDir must be unit
        // length. Example: point (0,0,-5), dir (0,0,1), unit sphere at the origin gives QD = -5,
        // QQR0 = 24, det = 1, so d0 = 4 and d1 = 6.
        var q = linePt - sphereCenter;
        var QD = Vector3.Dot(q, lineDir);
        var QQR0 = Vector3.Dot(q, q) - sphereRadius * sphereRadius;

        // A negative discriminant means the infinite line misses; zero means a tangent, with d0
        // equal to d1.
        var det = QD * QD - QQR0;
        if (det < 0)
        {
            d0 = 0;
            d1 = 0;
            return false;
        }

        var detSqrt = (float)Math.Sqrt(det);
        d0 = -QD - detSqrt;
        d1 = -QD + detSqrt;
        return true;
    }

    public static bool RayIntersectsSphere(in Vector3 rayPt, in Vector3 rayDir,
        in Vector3 sphereCenter, float sphereRadius,
        out float distance)
    {
        // The far root must be ahead, which rejects spheres wholly behind the origin; if the
        // origin is inside (d0 ≤ 0 < d1), the distance is clamped to 0 below.
        if (LineIntersectsSphere(rayPt, rayDir, sphereCenter, sphereRadius, out distance, out float d1) && d1 > 0)
        {
            distance = distance > 0 ? distance : 0;
            return true;
        }

        return false;
    }

    // https://developer.download.nvidia.com/books/HTML/gpugems/gpugems_ch25.html
    public static bool CircleIntersectsSphere(
        in Vector3 circleCenter, in Vector3 circleNormal, float circleRadius,
        in Vector3 sphereCenter, float sphereRadius,
        out Vector3 p_0, out Vector3 p_1, bool draw = false)
    {
        var c = circleCenter;
        var r = circleRadius;
        var n = circleNormal;
        var s = sphereCenter;
        var R = sphereRadius;

        // Signed distance of the sphere center from the circle's plane, assuming a unit normal;
        // beyond R the plane misses the sphere.
        var t0 = Vector3.Dot(n, c - s);
        if (Mathf.Abs(t0) > R)
        {
            p_0 = default;
            p_1 = default;
            return false;
        }

        // The sphere cuts the plane in a circle centered at the projection of s, with radius R1
        // from Pythagoras; the task becomes intersecting two coplanar circles.
        var center1 = s + t0 * n;
        var R1 = Mathf.Sqrt(R * R - t0 * t0);
        // In-plane direction perpendicular to the line joining the two centers, along which the
        // two intersection points are offset.
        var axis = Vector3.Normalize(Vector3.Cross(center1 - c, -n));
        var c0 = c;
        var R0 = r;
        var c1 = center1;

        var d = Vector3.Distance(c1, c0);
        // x is the fraction along c0→c1 where the common chord crosses. Example: R0 = R1 = 1, d =
        // 1 gives x = 0.5 and a half-chord of √0.75 ≈ 0.866.
        var x = 0.5f + ((R0 * R0) - (R1 * R1)) / (2 * d * d);
        var pc = c0 + x * (c1 - c0);
        // Coincident centers or non-overlapping circles are rejected here, before the possibly
        // non-finite x from a zero d is used.
        if (d < 1e-5f || (R0 * R0) - (x * x) * (d * d) < 0)
        {
            p_0 = default;
            p_1 = default;
            return false;
        }

        var pr = Mathf.Sqrt((R0 * R0) - (x * x) * (d * d));
        p_0 = pc - axis * pr;
        p_1 = pc + axis * pr;
        return true;
    }

    public static bool ClosestPointsOnTwoLines(in Vector3 p0, in Vector3 t0,
        in Vector3 p1, in Vector3 t1,
        out float param0, out float param1)
    {
        // Minimizes |p0 + s·t0 − p1 − u·t1|² by setting both derivatives to zero; d is the
        // determinant of that 2×2 system, zero for parallel lines or a zero direction.
        var a = Vector3.Dot(t0, t0);
        var b = Vector3.Dot(t0, t1);
        var c = Vector3.Dot(t1, t1);
        var d = a * c - b * b;

        if (d != 0)
        {
            var r = p0 - p1;
            var f = Vector3.Dot(t0, r);
            var g = Vector3.Dot(t1, r);
            // Example: p0 = origin, t0 = (1,0,0), p1 = (2,1,0), t1 = (0,0,1) gives d = 1, f = -2,
            // g = 0, so param0 = 2 and param1 = 0, with closest points (2,0,0) and (2,1,0).
            param0 = (b * g - f * c) / d;
            param1 = (a * g - f * b) / d;
            return true;
        }

        param0 = 0;
        param1 = 0;
        return false;
    }

    public static Vector3 ClosestPointBetweenLines(in Vector3 p0, in Vector3 t0,
        in Vector3 p1, in Vector3 t1)
    {
        // For parallel lines there is no unique answer and p0 is returned as is; otherwise the
        // midpoint of the two closest points is returned, (2,0.5,0) in the example above.
        if (!ClosestPointsOnTwoLines(p0, t0, p1, t1, out var param0, out var param1))
            return p0;

        var closestPoint0 = p0 + t0 * param0;
        var closestPoint1 = p1 + t1 * param1;
        return (closestPoint0 + closestPoint1) * 0.5f;
    }

    public static float PointLineInterpolator(in Vector3 lineA, in Vector3 lineB, in Vector3 pt)
    {
        // Returns the unclamped projection parameter, 0 at lineA and 1 at lineB; a zero-length
        // segment gives 0. Example: A = origin, B = (2,0,0), pt = (3,5,0) gives 6 / 4 = 1.5.
        var l = (lineA - lineB).sqrMagnitude;
        if (l == 0.0) return 0;
        var t = Vector3.Dot(pt - lineA, lineB - lineA) / l;
        return t;
    }

    /// <summary>
    /// Clips the ray against the x, y and z slabs in turn, keeping the latest entry time in
    /// distance and the earliest exit in end. Because distance starts at 0, an origin inside the
    /// box hits at 0 with a zero normal, and boxes behind the origin fail because end falls below
    /// 0.
    /// </summary>
    public static bool RayIntersectsBox(in Vector3 position, in Vector3 direction, in Vector3 boxMin,
        in Vector3 boxMax,
        out Vector3 normal, out float distance)
    {
        normal = default;
        distance = 0;

        var end = float.MaxValue;

        // A component that MathUtil.IsZero accepts makes the ray parallel to this slab, so it only
        // hits if the origin already lies between the two faces.
        if (MathUtil.IsZero(direction.x))
        {
            if (position.x < boxMin.x || position.x > boxMax.x)
            {
                distance = 0;
                return false;
            }
        }
        else
        {
            var inv = 1.0f / direction.x;
            var a = (boxMin.x - position.x) * inv;
            var b = (boxMax.x - position.x) * inv;
            // A negative direction component swaps entry and exit, and the ray then enters through
            // the max face, whose outward normal points along +x.
            var swapped = a > b;

            if (swapped)
            {
                (a, b) = (b, a);
            }

            if (a > distance)
            {
                distance = a;
                normal = swapped ? Vector3.right : Vector3.left;
            }

            end = Math.Min(b, end);

            // Example: origin (-5,0,0), direction (1,0,0), box from -1 to 1 gives a = 4, b = 6, so
            // distance 4 with the left normal; entry after exit on any axis means a miss.
            if (distance > end)
            {
                distance = 0;
                return false;
            }
        }

        if (MathUtil.IsZero(direction.y))
        {
            if (position.y < boxMin.y || position.y > boxMax.y)
            {
                distance = 0;
                return false;
            }
        }
        else
        {
            var inv = 1.0f / direction.y;
            var a = (boxMin.y - position.y) * inv;
            var b = (boxMax.y - position.y) * inv;
            var swapped = a > b;

            if (swapped)
            {
                (a, b) = (b, a);
            }

            if (a > distance)
            {
                distance = a;
                normal = swapped ? Vector3.up : Vector3.down;
            }

            end = Math.Min(b, end);

            if (distance > end)
            {
                distance = 0;
                return false;
            }
        }

        if (MathUtil.IsZero(direction.z))
        {
            if (position.z < boxMin.z || position.z > boxMax.z)
            {
                distance = 0;
                return false;
            }
        }
        else
        {
            var inv = 1.0f / direction.z;
            var a = (boxMin.z - position.z) * inv;
            var b = (boxMax.z - position.z) * inv;
            var swapped = a > b;

            if (swapped)
            {
                (a, b) = (b, a);
            }

            if (a > distance)
            {
                distance = a;
                normal = swapped ? Vector3.forward : Vector3.back;
            }

            end = Math.Min(b, end);

            if (distance > end)
            {
                distance = 0;
                return false;
            }
        }

        // All three slab intervals overlap; distance is the largest entry time, no lower than 0.
        return true;
    }

    public static bool RayIntersectsBox(in Vector3 position, in Vector3 direction,
        in Vector3 boxMin, in Vector3 boxMax,
        out Vector3 point, out Vector3 normal)
    {
        if (!RayIntersectsBox(position, direction, boxMin, boxMax, out normal, out float distance))
        {
            point = Vector3.zero;
            return false;
        }

        // Distance is in multiples of direction, so the point is exact even when direction is not
        // normalized.
        point = position + direction * distance;
        return true;
    }

    public static bool RayIntersectsCircle(in Vector3 position, in Vector3 direction,
        in Vector3 center, in Vector3 normal, float radius, out float distance)
    {
        // Builds the plane n·x − n·center = 0 through the circle center, then accepts the hit only
        // if it lies within radius of the center; hits at or behind the origin are rejected by
        // Raycast.
        if (Raycast(normal, -Vector3.Dot(normal, center), position, direction, out distance))
        {
            return (position + direction * distance - center).sqrMagnitude <= radius * radius;
        }

        return false;
    }

    // http://www.lighthouse3d.com/tutorials/maths/ray-triangle-intersection/
    public static bool RayIntersectsTriangle(in Ray ray,
        in Vector3 v0, in Vector3 v1, in Vector3 v2,
        float limit, out float distance)
    {
        // distance is preset to limit so a miss leaves it unchanged, letting callers pass the
        // nearest hit found so far as the next limit.
        distance = limit;
        var edge1 = v1 - v0;
        var edge2 = v2 - v0;

        var pvec = Vector3.Cross(ray.direction, edge2);
        var det = Vector3.Dot(edge1, pvec);

        // A near-zero determinant means the ray runs parallel to the triangle's plane; its sign is
        // not checked, so both faces can be hit.
        if (det > -1e-6f && det < 1e-6f) return false;
        var inv_det = 1.0f / det;

        var tvec = ray.origin - v0;
        var u = inv_det * Vector3.Dot(tvec, pvec);
        // u and v are barycentric weights of v1 and v2; the hit lies inside only when both are
        // non-negative and their sum is at most 1.
        if (u < 0.0 || u > 1.0) return false;

        var qvec = Vector3.Cross(tvec, edge1);

        var v = inv_det * Vector3.Dot(ray.direction, qvec);
        if (v < 0.0 || (u + v) > 1.0) return false;

        var dist = inv_det * Vector3.Dot(edge2, qvec);
        // The hit must be at or ahead of the origin and strictly nearer than limit.
        if (dist >= 0 && dist < limit)
        {
            distance = dist;
            return true;
        }

        return false;
    }

    public static bool RayIntersectsCapsule(in Vector3 position, in Vector3 direction,
        in Vector3 pointA, in Vector3 pointB,
        float radius,
        out float distance)
    {
        return RayIntersectsCapsule(position, direction, pointA, pointB, radius, out distance, out _);
    }

    public static bool RayIntersectsCapsule(in Vector3 position, in Vector3 direction,
        in Vector3 pointA, in Vector3 pointB,
        float radius,
        out float distance, out CapsuleHitResult result)
    {
        distance = 0;
        result = CapsuleHitResult.NoHit;

        var ba = pointB - pointA;
        var baba = Vector3.Dot(ba, ba);

        // A segment of near-zero length is treated as a sphere at its midpoint and any hit is
        // reported as CapA.
        if (baba < 1e-6f)
        {
            result = RayIntersectsSphere(position, direction, pointA + 0.5f * ba, radius, out distance)
                ? CapsuleHitResult.CapA
                : CapsuleHitResult.NoHit;
            return result != CapsuleHitResult.NoHit;
        }

        var oa = position - pointA;

        var baoa = Vector3.Dot(ba, direction);
        var baoaba = Vector3.Dot(ba, oa);
        var oard = Vector3.Dot(direction, oa);
        var oaoa = Vector3.Dot(oa, oa);

        // Coefficients of xx·t² + 2·yy·t + zz = 0 for the infinite cylinder around the segment,
        // scaled by baba; this and the cap tests assume a unit direction. Example: A = origin, B =
        // (0,2,0), r = 1, ray from (-5,1,0) along +x gives xx = 4, yy = -20, zz = 96, h = 16.
        var xx = baba - baoa * baoa;
        var yy = baba * oard - baoaba * baoa;
        var zz = baba * oaoa - baoaba * baoaba - radius * radius * baba;
        var h = yy * yy - xx * zz;

        // The capsule lies inside the infinite cylinder, so missing the cylinder misses the
        // capsule.
        if (h < 0) return false;

        var sqrtH = Mathf.Sqrt(h);
        var cylDist = (-yy - sqrtH) / xx;
        // Projection of the near cylinder hit onto the axis, scaled by baba; a value strictly
        // between 0 and baba lies on the side wall. In the example cylDist = 4 and this is 2, so a
        // Body hit at 4.
        var cylBoaOard = baoaba + cylDist * baoa;

        if (cylBoaOard > 0 && cylBoaOard < baba) //hit in cylinder
        {
            if (cylDist > 0) //in front
            {
                distance = cylDist;
                result = CapsuleHitResult.Body;
                return true;
            }
        }
        else
        {
            // The near cylinder hit lies past one end, so the sphere at that end decides; a ray
            // missing that sphere misses the whole capsule.
            var ob = position - pointB;
            // Caps
            var top = cylBoaOard <= 0;
            var pc = top ? oa : ob;
            var b = Vector3.Dot(direction, pc);
            var c = Vector3.Dot(pc, pc) - radius * radius;
            var capH = b * b - c;
            if (capH > 0)
            {
                var capDist = -b - Mathf.Sqrt(capH);
                if (capDist > 0)
                {
                    distance = capDist;
                    result = top ? CapsuleHitResult.CapA : CapsuleHitResult.CapB;
                    return true;
                }
            }
            else //early ray exit
            {
                return false;
            }
        }

        // No entry ahead of the origin was found, so the far cylinder root tells whether the ray
        // is leaving from inside.
        var dist2 = (-yy + sqrtH) / xx;
        var bodyOutDist = baoaba + dist2 * baoa;

        // exiting from body means we're inside of capsule
        if (bodyOutDist > 0 && bodyOutDist < baba)
        {
            if (dist2 > 0) //in front
            {
                distance = 0;
                result = CapsuleHitResult.Interior;
                return true;
            }

            return false; // Shouldn't happen
        }

        // Origin was outside of capsule, but it can still be inside one of the caps

        var ob2 = position - pointB;
        // The exit lies past an end, so a positive far root of that end's sphere means the origin
        // is inside that cap.
        var capOut2 = bodyOutDist <= 0 ? oa : ob2;

        var b2 = Vector3.Dot(direction, capOut2);
        var c2 = Vector3.Dot(capOut2, capOut2) - radius * radius;
        var disc2 = b2 * b2 - c2;
        if (disc2 > 0)
        {
            var capDist2 = -b2 + Mathf.Sqrt(disc2);
            if (capDist2 > 0)
            {
                distance = 0;
                result = CapsuleHitResult.Interior;
                return true;
            }

            return false; // Shouldn't happen
        }

        return false;
    }

    /// <summary>
    /// Intersect ray R(t) = p + t*d against a plane. When intersecting in front,
    /// return intersection distance t.
    /// </summary>
    public static bool Raycast(Vector3 planeNormal, float planeDistance,
        Vector3 position, Vector3 direction,
        out float enter)
    {
        // Uses the plane form n·x + planeDistance = 0; enter is in multiples of direction and must
        // be strictly positive, so an origin on the plane does not count.
        float n = Vector3.Dot(direction, planeNormal);
        float nom = -Vector3.Dot(position, planeNormal) - planeDistance;

        if (n == 0)
        {
            // Ray parallel to plane
            enter = 0;
            return false;
        }

        enter = nom / n;
        return enter > 0;
    }

    /// <summary>
    /// Three-value helpers used by the box-triangle projection tests.
    /// </summary>
    public static float Max(float a, float b, float c)
    {
        return Mathf.Max(Mathf.Max(a, b), c);
    }

    public static float Min(float a, float b, float c)
    {
        return Mathf.Min(Mathf.Min(a, b), c);
    }

    //https://stackoverflow.com/a/17503268
    public static bool BoxIntersectsTriangle(Bounds bounds, Vector3 triangle0, Vector3 triangle1, Vector3 triangle2)
    {
        // Separating-axis test over 13 axes: nine cross products of the box axes with the triangle
        // edges, the three box axes, then the triangle normal. Any axis on which the projections
        // do not overlap returns false.
        Vector3 boxcenter = bounds.center;
        Vector3 boxhalfsize = bounds.extents;

        // move everything so that the boxcenter is in (0,0,0)
        Vector3 v0 = triangle0 - boxcenter;
        Vector3 v1 = triangle1 - boxcenter;
        Vector3 v2 = triangle2 - boxcenter;
        
        // compute triangle edges
        Vector3 e0 = v1 - v0;
        Vector3 e1 = v2 - v1;
        Vector3 e2 = v0 - v2;
        
        // Bullet 3:
        //  test the 9 tests first (this was faster)

        // X
        
        Vector3 fex = new Vector3(0, -e0.z, e0.y);
        // fex is the x axis crossed with the edge; rad is the box's projection radius on it, and
        // the Y and Z blocks use the y and z axes the same way.
        float p0 = Vector3.Dot(v0, fex);
        float p1 = Vector3.Dot(v1, fex);
        float p2 = Vector3.Dot(v2, fex);
        float rad = boxhalfsize.y * Mathf.Abs(e0.z) + boxhalfsize.z * Mathf.Abs(e0.y);
        
        // The triangle's interval [min,max] is disjoint from [-rad,rad] when either min > rad or
        // max < -rad. Example: projections 3, 4, 5 with rad 2 give Max(-5,3) = 3 > 2, so the
        // shapes are separated.
        if (Mathf.Max(-Max(p0, p1, p2), Min(p0, p1, p2)) > rad) 
            return false;
        
        fex = new Vector3(0,-e1.z,e1.y);
        p0 = Vector3.Dot(v0, fex);
        p1 = Vector3.Dot(v1, fex);
        p2 = Vector3.Dot(v2, fex);
        rad = boxhalfsize.y * Mathf.Abs(e1.z) + boxhalfsize.z * Mathf.Abs(e1.y);

        if (Mathf.Max(-Max(p0, p1, p2), Min(p0, p1, p2)) > rad) 
            return false;
        
        fex = new Vector3(0,-e2.z,e2.y);
        p0 = Vector3.Dot(v0, fex);
        p1 = Vector3.Dot(v1, fex);
        p2 = Vector3.Dot(v2, fex);
        rad = boxhalfsize.y * Mathf.Abs(e2.z) + boxhalfsize.z * Mathf.Abs(e2.y);
        
        if (Mathf.Max(-Max(p0, p1, p2), Min(p0, p1, p2)) > rad) 
            return false;
        
        // Y
        fex = new Vector3(e0.z, 0, -e0.x);
        p0 = Vector3.Dot(v0, fex);
        p1 = Vector3.Dot(v1, fex);
        p2 = Vector3.Dot(v2, fex);
        rad = boxhalfsize.x * Mathf.Abs(e0.z) + boxhalfsize.z * Mathf.Abs(e0.x);
        
        if (Mathf.Max(-Max(p0, p1, p2), Min(p0, p1, p2)) > rad) 
            return false;
        
        fex = new Vector3(e1.z, 0, -e1.x);
        p0 = Vector3.Dot(v0, fex);
        p1 = Vector3.Dot(v1, fex);
        p2 = Vector3.Dot(v2, fex);
        rad = boxhalfsize.x * Mathf.Abs(e1.z) + boxhalfsize.z * Mathf.Abs(e1.x);
        
        if (Mathf.Max(-Max(p0, p1, p2), Min(p0, p1, p2)) > rad) 
            return false;
        
        fex = new Vector3(e2.z, 0, -e2.x);
        p0 = Vector3.Dot(v0, fex);
        p1 = Vector3.Dot(v1, fex);
        p2 = Vector3.Dot(v2, fex);
        rad = boxhalfsize.x * Mathf.Abs(e2.z) + boxhalfsize.z * Mathf.Abs(e2.x);

        if (Mathf.Max(-Max(p0, p1, p2), Min(p0, p1, p2)) > rad) 
            return false;
        
        // Z
        
        fex = new Vector3(-e0.y, e0.x, 0);
        p0 = Vector3.Dot(v0, fex);
        p1 = Vector3.Dot(v1, fex);
        p2 = Vector3.Dot(v2, fex);
        rad = boxhalfsize.x * Mathf.Abs(e0.y) + boxhalfsize.y * Mathf.Abs(e0.x);
        
        if (Mathf.Max(-Max(p0, p1, p2), Min(p0, p1, p2)) > rad)
            return false;

        fex = new Vector3(-e1.y, e1.x, 0);
        p0 = Vector3.Dot(v0, fex);
        p1 = Vector3.Dot(v1, fex);
        p2 = Vector3.Dot(v2, fex);
        rad = boxhalfsize.x * Mathf.Abs(e1.y) + boxhalfsize.y * Mathf.Abs(e1.x);
        
        if (Mathf.Max(-Max(p0, p1, p2), Min(p0, p1, p2)) > rad) return false;
        
        fex = new Vector3(-e2.y, e2.x, 0);
        p0 = Vector3.Dot(v0, fex);
        p1 = Vector3.Dot(v1, fex);
        p2 = Vector3.Dot(v2, fex);
        rad = boxhalfsize.x * Mathf.Abs(e2.y) + boxhalfsize.y * Mathf.Abs(e2.x);
        
        if (Mathf.Max(-Max(p0, p1, p2), Min(p0, p1, p2)) > rad) 
            return false;

        
        // first test overlap in the {x,y,z}-directions
        // find min, max of the triangle each direction, and test for overlap in

        // X
        if (Max(v0.x, v1.x, v2.x) < -boxhalfsize.x || Min(v0.x, v1.x, v2.x) > boxhalfsize.x)
            return false;

        // Y
        if (Max(v0.y, v1.y, v2.y) < -boxhalfsize.y || Min(v0.y, v1.y, v2.y) > boxhalfsize.y) 
            return false;
        
        // Z
        if (Max(v0.z, v1.z, v2.z) < -boxhalfsize.z || Min(v0.z, v1.z, v2.z) > boxhalfsize.z) 
            return false;
        
        // Bullet 2:
        
        // test if the box intersects the plane of the triangle
        // compute plane equation of triangle: normal*x+d=0
        Vector3 normal = Vector3.Cross(e0, e1);
        // d and rad below both carry the length of the unnormalized normal, so comparing them
        // needs no normalizing; a degenerate triangle gives a zero normal and passes this test.
        float d = Mathf.Abs(Vector3.Dot(normal, v0));  // plane eq: normal.x+d=planeconst

        rad = boxhalfsize.x * Mathf.Abs(normal.x) + boxhalfsize.y * Mathf.Abs(normal.y) + boxhalfsize.z * Mathf.Abs(normal.z);

        if (d > rad) 
            return false;  // does the box intersect the plane of the triangle?

        // No separating axis exists among the 13, so box and triangle overlap.
        return true;  // box and triangle overlaps
    }
    
}
