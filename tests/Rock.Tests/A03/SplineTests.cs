/*
 * Checks the Spline helpers against hand-computed values. The cases cover a cubic Bezier point
 * with its tangent, and recursive Bezier subdivision into leaf end points paired with chord
 * lengths. They also cover a four-point Hermite step, and control points that join knots into a
 * smooth piecewise cubic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class SplineTests
    {
        [Fact]
        public void BezierGivesPointAndDerivative()
        {
            Vector3 p0 = Vector3.zero, p1 = Vector3.up, p2 = new Vector3(1, 1, 0), p3 = Vector3.right;

            var point = Spline.Bezier(0.5f, ref p0, ref p1, ref p2, ref p3, out var tangent);

            // At t = 0.5 the Bezier point is (p0 + 3p1 + 3p2 + p3) / 8. That gives x = (3 + 1) / 8
            // = 0.5 and y = (3 + 3) / 8 = 0.75.
            VectorAssert.Near(new Vector3(0.5f, 0.75f, 0), point);
            VectorAssert.Near(new Vector3(1.5f, 0, 0), tangent);
        }

        [Fact]
        public void SubdivideBezierAddsLeafEndPointsWithChordLengths()
        {
            Vector3 p0 = Vector3.zero, p1 = Vector3.right, p2 = new Vector3(2, 0, 0), p3 = new Vector3(3, 0, 0);
            var cubic = new List<Vector4>();
            // A straight cubic from 0 to 3 split to depth 2 gives four leaves. Each leaf stores
            // its end point in xyz and its chord length of 0.75 in w, and the return value is the
            // summed length of 3.
            Assert.Equal(3f, Spline.SubdivideBezier(ref p0, ref p1, ref p2, ref p3, 2, cubic), 4);
            Assert.Equal(new[] { 0.75f, 1.5f, 2.25f, 3f }, cubic.ConvertAll(v => (float)Math.Round(v.x, 4)));
            Assert.All(cubic, v => Assert.Equal(0.75f, v.w, 4));

            Vector3 q0 = Vector3.zero, q1 = new Vector3(1, 1, 0), q2 = new Vector3(2, 0, 0);
            var quadratic = new List<Vector4>();
            Assert.Equal(2 * Mathf.Sqrt(1.25f), Spline.SubdivideBezier(ref q0, ref q1, ref q2, 1, quadratic), 4);
            // At depth 1 the quadratic splits at t = 0.5, at the point (0 + 2 + 2) / 4 = 1 and (0
            // + 2 + 0) / 4 = 0.5. Each half's chord is √(1 + 0.25).
            Assert.Equal(new Vector4(1, 0.5f, 0, Mathf.Sqrt(1.25f)), quadratic[0]);
            Assert.Equal(new Vector4(2, 0, 0, Mathf.Sqrt(1.25f)), quadratic[1]);
        }

        [Fact]
        public void HermiteUsesNeighboursForTangents()
        {
            Vector3 p0 = Vector3.zero, p1 = Vector3.right, p2 = new Vector3(1, 1, 0), p3 = Vector3.up;

            var point = Spline.Hermite(0.5f, ref p0, ref p1, ref p2, ref p3, out var tangent);

            // The curve runs from p1 to p2, with p0 and p3 only shaping the tangents. At t = 0.5
            // the point and tangent match the Catmull-Rom form and its derivative.
            VectorAssert.Near(new Vector3(1.125f, 0.5f, 0), point);
            VectorAssert.Near(new Vector3(0, 1.25f, 0), tangent);
        }

        [Fact]
        public void ControlPointsJoinTheKnotsWithMatchingTangents()
        {
            var knots = new[] { Vector3.zero, new Vector3(1, 1, 0), new Vector3(2, 0, 0) };
            Vector3[] p1 = null, p2 = null;

            // The arrays start out null and are filled through ref. p1[i] and p2[i] are the two
            // inner control points of segment i.
            Spline.CalculateControlPoints(knots, 3, ref p1, ref p2);

            VectorAssert.Near(new Vector3(1 / 3f, 0.5f, 0), p1[0]);
            VectorAssert.Near(new Vector3(2 / 3f, 1, 0), p2[0]);
            VectorAssert.Near(new Vector3(4 / 3f, 1, 0), p1[1]);
            VectorAssert.Near(new Vector3(5 / 3f, 0.5f, 0), p2[1]);
            // Mirrored control points around the inner knot make the tangent continuous there.
            VectorAssert.Near(knots[1] - p2[0], p1[1] - knots[1]);
        }

        [Fact]
        public void TwoKnotsGiveAStraightSegment()
        {
            var knots = new[] { Vector3.zero, new Vector3(3, 0, 0) };
            Vector3[] p1 = null, p2 = null;

            Spline.CalculateControlPoints(knots, 2, ref p1, ref p2);

            // With only two knots, the control points sit at the thirds of the straight line.
            VectorAssert.Near(new Vector3(1, 0, 0), p1[0]);
            VectorAssert.Near(new Vector3(2, 0, 0), p2[0]);
        }
    }
}
