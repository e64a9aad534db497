using System.Collections.Generic;
using UnityEngine;

///<summary>
///This class is responsible for dealing with anything related to
///spline mathematics.
///</summary>
public static class Spline
{
    /// <summary>
    /// Calculate a point on a bezier curve.
    /// </summary>
    /// <param name="t">The interpolation parameter.</param>
    /// <param name="p0">The first knot.</param>
    /// <param name="p1">The first control point.</param>
    /// <param name="p2">The second control point.</param>
    /// <param name="p3">The second knot.</param>
    /// <param name="tangent">The tangent at that point.</param>
    /// <returns></returns>
    public static Vector3 Bezier(float t, ref Vector3 p0, ref Vector3 p1, ref Vector3 p2, ref Vector3 p3,
        out Vector3 tangent)
    {
        float tSquared = t * t;
        float tCubed = tSquared * t;
        float it = 1.0f - t;
        float itSquared = it * it;
        float itCubed = itSquared * it;
        tangent = 3f * itSquared * (p1 - p0) + 6f * t * it * (p2 - p1) + 3f * tSquared * (p3 - p2);
        return itCubed * p0 + 3f * t * itSquared * p1 + 3f * tSquared * it * p2 + tCubed * p3;
    }

    /// <summary>
    /// Subdivides a bezier curve into smaller segments for
    /// an approximate computation of the travelled distance as well
    /// as a coarse structure that facilitates fast estimations.
    /// </summary>
    /// <param name="p0">First knot.</param>
    /// <param name="p1">First control point.</param>
    /// <param name="p2">Second control point.</param>
    /// <param name="p3">Second knot.</param>
    /// <param name="subdivisions">Number of subdivisions.</param>
    /// <param name="resultList">List that is filled with sample data, with x-y-z representing the location and w the 
    ///travelled distance.</param>
    /// <returns>The travelled distance of the bezier curve by the approximated measurements.</returns>
    public static float SubdivideBezier(
        ref Vector3 p0,
        ref Vector3 p1,
        ref Vector3 p2,
        ref Vector3 p3,
        int subdivisions,
        List<Vector4> resultList)
    {
        //Recurse deeper to level 0 if levels > 0
        if (subdivisions > 0)
        {
            //de Casteljau Subdivision.
            Vector3 a = (p0 + p1) * 0.5f;
            Vector3 b = (p1 + p2) * 0.5f;
            Vector3 c = (p2 + p3) * 0.5f;
            Vector3 d = (a + b) * 0.5f;
            Vector3 e = (b + c) * 0.5f;
            Vector3 f = (d + e) * 0.5f;

            //Subdivide further and accumulate.
            return 0f
                   + SubdivideBezier(
                       ref p0, ref a, ref d, ref f, subdivisions - 1, resultList)
                   + SubdivideBezier(
                       ref f, ref e, ref c, ref p3, subdivisions - 1, resultList);
        }
        //All subdivisions done.
        else
        {
            //Get the distance traveled up to this point.
            var distance = Vector3.Distance(p0, p3);

            //Add this point to the list.
            resultList.Add(new Vector4(
                p3.x, p3.y, p3.z, distance));

            //This is the lowest levels of subdivision "recursion".
            //Work our way back up.
            return distance;
        }
    }

    /// <summary>
    /// Subdivide a simple bezier curve.
    /// <param name="p0">First knot.</param>
    /// <param name="p1">First control point.</param>
    /// <param name="p2">Second knot.</param>
    /// <param name="subdivisions">Number of subdivisions.</param>
    /// <param name="resultList">List that is filled with sample data, with x-y-z representing the location and w the 
    ///travelled distance.</param>
    /// <returns>The travelled distance of the bezier curve by the approximated measurements.</returns>
    /// </summary>
    public static float SubdivideBezier(
        ref Vector3 p0,
        ref Vector3 p1,
        ref Vector3 p2,
        int subdivisions,
        List<Vector4> resultList)
    {
        //Recurse deeper to level 0 if levels > 0
        if (subdivisions > 0)
        {
            //de Casteljau Subdivision.
            Vector3 a = (p0 + p1) * 0.5f;
            Vector3 b = (p1 + p2) * 0.5f;
            Vector3 c = (a + b) * 0.5f;

            //Subdivide further and accumulate.
            return 0f
                   + SubdivideBezier(ref p0, ref a, ref c, subdivisions - 1, resultList)
                   + SubdivideBezier(ref c, ref b, ref p2, subdivisions - 1, resultList);
        }
        //All subdivisions done.
        else
        {
            //Get the distance traveled up to this point.
            var distance = Vector3.Distance(p0, p2);

            //Add this point to the list.
            resultList.Add(new Vector4(
                p2.x, p2.y, p2.z, distance));

            //This is the lowest levels of subdivision "recursion".
            //Work our way back up.
            return distance;
        }
    }

    /// <summary>
    /// Calculates the hermite spline. See http://en.wikipedia.org/wiki/Cubic_Hermite_spline.
    /// </summary>
    /// <param name="t">The t value.</param>
    /// <param name="p0">Previous point.</param>
    /// <param name="p1">First point.</param>
    /// <param name="p2">Second point.</param>
    /// <param name="p3">Next point.</param>
    /// <param name="inTension">the spline's in tension.</param>
    /// <param name="outTension">the spline's out tension.</param>
    /// <param name="tangent">The tangent.</param>
    public static Vector3 Hermite(float t, ref Vector3 p0, ref Vector3 p1, ref Vector3 p2, ref Vector3 p3,
        out Vector3 tangent, float inTension = 1.0f / 2f, float outTension = 1.0f / 2f)
    {
        float tSquared = t * t;
        float tCubed = tSquared * t;

        var m0 = inTension * (p2 - p0);
        var m1 = outTension * (p3 - p1);

        float h00 = 2 * tCubed - 3 * tSquared + 1;
        float h10 = -2 * tCubed + 3 * tSquared;
        float h01 = tCubed - 2 * tSquared + t;
        float h11 = tCubed - tSquared;

        float dh00 = 6 * tSquared - 6 * t;
        float dh10 = -6 * tSquared + 6 * t;
        float dh01 = 3 * tSquared - 4 * t + 1;
        float dh11 = 3 * tSquared - 2 * t;

        tangent = dh00 * p1 + dh10 * p2 + dh01 * m0 + dh11 * m1;
        return h00 * p1 + h10 * p2 + h01 * m0 + h11 * m1;
    }

    /// <summary>
    /// Calculates the control points for a Bezier-curve for a given list of points.
    /// This means that between two consecutive points we'll have a C1 continuous curve.
    /// We aim to minimise the curvature at the joint points.
    /// </summary>
    /// <param name="knots">The knot's positions.</param>
    /// <param name="knotCount">The number of knots in the array.</param>
    /// <param name="p1">The first set of control points.</param>
    /// <param name="p2">The second set of control points.</param>
    public static void CalculateControlPoints(Vector3[] knots, int knotCount, ref Vector3[] p1, ref Vector3[] p2)
    {
        int n = knotCount - 1;
        ArrayHelper.EnsureCapacity(ref p1, n);
        ArrayHelper.EnsureCapacity(ref p2, n);
        if (n == 1)
        {
            p1[0] = (2 * knots[0] + knots[1]) / 3;
            p2[0] = 2 * p1[0] - knots[0];
            return;
        }

        var p1Array = p1;
        var p2Array = p2;

        //Set right-hand side X values.
        p2Array[0] = knots[0] + 2 * knots[1];
        p1Array[0].x = 2;
        for (int i = 1; i < n - 1; ++i)
        {
            p1Array[i].x = 4;
            p2Array[i] = 4 * knots[i] + 2 * knots[i + 1];
        }

        p1Array[n - 1].x = 7;
        p2Array[n - 1] = 8 * knots[n - 1] + knots[n];

        //Solve.
        for (int i = 1; i < n - 1; ++i)
        {
            var rationalFactor = 1f / p1Array[i - 1].x;
            p1Array[i].x -= rationalFactor * 1;
            p2Array[i] -= rationalFactor * p2Array[i - 1];
        }

        var lastIndex = n - 1;
        var rationalFactorEnd = 2f / p1Array[lastIndex - 1].x;
        p1Array[lastIndex].x -= rationalFactorEnd * 1;
        p2Array[lastIndex] -= rationalFactorEnd * p2Array[lastIndex - 1];

        p1Array[n - 1] = p2Array[n - 1] / p1Array[n - 1].x;

        //Backsubstitute.
        for (int i = n - 2; i >= 0; --i)
        {
            p1Array[i] = (p2Array[i] - p1Array[i + 1]) / p1Array[i].x;
        }

        for (int i = 0; i < n - 1; ++i)
        {
            p2Array[i] = 2 * knots[i + 1] - p1Array[i + 1];
        }

        p2Array[n - 1] = 0.5f * (knots[n] + p1Array[n - 1]);
    }
}
