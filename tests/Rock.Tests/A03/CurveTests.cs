/*
 * Builds a Curve from a 2 m line followed by a right-turning quarter arc, then checks it against
 * hand-computed points. The checks cover walking by distance, looking up segments, closest-point
 * queries, prepending and clearing, and tessellating into points and line pieces. Further tests
 * cover chords laid along the curve, sphere crossings with an arc, and DualSegment paths that join
 * two posed points.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class CurveTests
    {
        private const float HalfPi = Mathf.PI / 2;

        // Two metres forward, then a quarter circle of radius 1 turning right (about +Y) to end at (1, 0, 3) facing +X.
        private static Curve LineAndQuarter()
        {
            var curve = new Curve();
            curve.AddLine(2);
            curve.AddArcAngle(HalfPi, 1, Vector3.up);
            return curve;
        }

        [Fact]
        public void CurveOfLineAndArcIsWalkedByDistance()
        {
            var curve = LineAndQuarter();

            // The total length is the 2 m line plus the quarter arc of radius 1, which is π/2
            // long.
            Assert.Equal(2 + HalfPi, curve.Length, 4);
            VectorAssert.Near(new Vector3(1, 0, 3), curve.EndPosition);
            VectorAssert.Near(Vector3.right, curve.EndDirection);
            // One metre along the starting line, facing +Z from the origin.
            VectorAssert.Near(new Vector3(0, 0, 1), curve.GetPoint(1));
            // Halfway round the arc. The arc's centre is (1,0,2), and 45 degrees round gives (1 -
            // cos45, 0, 2 + sin45).
            VectorAssert.Near(new Vector3(1 - 0.70710678f, 0, 2.70710678f), curve.GetPoint(2 + HalfPi / 2));
            // Negative distances continue backwards along the start direction, off the curve.
            VectorAssert.Near(new Vector3(0, 0, -1), curve.GetPoint(-1));
            // Past the end, the point continues along the end direction: (1,0,3) plus one step in
            // +X gives (2,0,3).
            VectorAssert.Near(new Vector3(2, 0, 3), curve.GetPoint(curve.Length + 1));

            // Distance 2.5 lies 0.5 into segment 1, the arc. Before the start the index is -1;
            // past the end it is 2, the segment count.
            Assert.Equal(1, curve.GetSegment(2.5f, out var segment, out var onSegment));
            Assert.Equal(0.5f, onSegment, 4);
            Assert.Equal(-1, curve.GetSegment(-1, out _, out _));
            Assert.Equal(2, curve.GetSegment(10, out _, out _));

            // The query point is 3 units from the arc centre along the 45-degree ray. It projects
            // onto the arc at radius 1, at curve distance 2 + π/4.
            var closest = curve.GetClosestPoint(new Vector3(1 - 3 * 0.70710678f, 0, 2 + 3 * 0.70710678f), out var curvePosition);
            VectorAssert.Near(new Vector3(1 - 0.70710678f, 0, 2.70710678f), closest);
            Assert.Equal(2 + HalfPi / 2, curvePosition, 4);
        }

        [Fact]
        public void PrependedSegmentsMoveTheStartBack()
        {
            var curve = LineAndQuarter();
            // Prepending a 1 m line moves the start back to (0,0,-1) and adds 1 to the length,
            // while the end stays at (1,0,3).
            curve.PrependLine(1);

            VectorAssert.Near(new Vector3(0, 0, -1), curve.StartPosition);
            Assert.Equal(3 + HalfPi, curve.Length, 4);
            VectorAssert.Near(new Vector3(1, 0, 3), curve.GetPoint(curve.Length));

            curve.Clear();
            Assert.Equal(0, curve.SegmentCount);
            // Clear keeps the moved start pose. Walking 5 m from (0,0,-1) along +Z gives (0,0,4),
            // not (0,0,5).
            VectorAssert.Near(new Vector3(0, 0, 4), curve.GetPoint(5));

            var placed = new Curve(new Vector3(1, 0, 0), Vector3.right);
            placed.AddLine(2);
            placed.Clear();
            // A curve built with a start pose keeps that pose after Clear: (1,0,0) plus 2 m along
            // +X.
            VectorAssert.Near(new Vector3(3, 0, 0), placed.GetPoint(2));
        }

        [Fact]
        public void TessellationVisitsEveryStepAndTheEnd()
        {
            var curve = LineAndQuarter();

            var points = new List<Vector3>(curve.Tessellate(1));
            // With a step of 1 over a length of about 3.571, the points fall at distances 0, 1, 2
            // and 3, plus the end point, making 5.
            Assert.Equal(5, points.Count);
            VectorAssert.Near(Vector3.zero, points[0]);
            VectorAssert.Near(new Vector3(0, 0, 2), points[2]);
            VectorAssert.Near(new Vector3(1, 0, 3), points[4]);

            var lines = new List<CurveLineEnumerator.Line>(curve.Tessellate(1).Segments);
            // The line pieces join consecutive tessellated points, so five points give four
            // chained lines.
            Assert.Equal(4, lines.Count);
            VectorAssert.Near(Vector3.zero, lines[0].Start);
            VectorAssert.Near(lines[0].End, lines[1].Start);
            VectorAssert.Near(new Vector3(1, 0, 3), lines[3].End);
        }

        [Fact]
        public void LineEnumeratorResetStartsAgainAtTheStart()
        {
            System.Collections.IEnumerator lines = LineAndQuarter().Tessellate(1).Segments;
            while (lines.MoveNext())
            {
            }

            // Reset through the non-generic IEnumerator must rewind an exhausted enumerator.
            // Current comes back boxed as a Line.
            lines.Reset();
            Assert.True(lines.MoveNext());
            var first = (CurveLineEnumerator.Line)lines.Current;
            VectorAssert.Near(Vector3.zero, first.Start);
            VectorAssert.Near(new Vector3(0, 0, 1), first.End);
        }

        [Theory]
        [InlineData(0f, 1.5f, 1.5f, 0f, 0f, 1.5f)]                 // along the line
        [InlineData(0.5f, -2f, -1.5f, 0f, 0f, -1.5f)]              // back past the start
        [InlineData(2f, 1.41421356f, 3.5707963f, 1f, 0f, 3f)]       // chord across the quarter circle
        [InlineData(2f, 3f, 5.3992336f, 2.8284271f, 0f, 3f)]        // past the end, on the extension
        public void PlaceLineLaysAChordAlongTheCurve(float start, float length, float expectedEnd, float x, float y, float z)
        {
            var curve = LineAndQuarter();

            // In the chord case, a straight line of length √2 from (0,0,2) reaches the arc end
            // (1,0,3), at curve distance 2 + π/2 ≈ 3.5708. With length 3, the end lands on the +X
            // extension where x² + 1 = 9, so x = 2√2. The returned distance is 3.5708 + (2.828 -
            // 1).
            var end = curve.PlaceLine(start, length, out var startPos, out var endPos);

            Assert.Equal(expectedEnd, end, 3);
            VectorAssert.Near(new Vector3(x, y, z), endPos, 1e-3f);
            // Whatever the sign of length, the straight distance between the returned points
            // equals its magnitude.
            Assert.Equal(Mathf.Abs(length), (endPos - startPos).magnitude, 3);
        }

        [Fact]
        public void SphereMeetsAnArcWhereItCrossesTheCircle()
        {
            var curve = new Curve();
            curve.AddArcAngle(HalfPi, 1, Vector3.up);
            var arc = curve.Segments[0];

            // The arc starts at the origin facing +Z and turns right about the centre (1,0,0). A
            // sphere of radius √2 about the origin meets it at (1,0,1), the arc's end, π/2 along.
            Assert.True(curve.SphereIntersectsSegment(arc, Vector3.zero, Mathf.Sqrt(2), out Vector3 intersection, out float distance));
            Assert.Equal(HalfPi, distance, 4);
            VectorAssert.Near(new Vector3(1, 0, 1), intersection);

            // a sphere that swallows the whole circle never crosses it
            Assert.False(curve.SphereIntersectsSegment(arc, Vector3.zero, 5, out float d0, out float d1));
        }

        [Fact]
        public void DualSegmentJoinsTwoPointsWithLineThenArc()
        {
            // The target pose is the end of LineAndQuarter, so the path should split into the same
            // 2 m line and quarter arc.
            var path = DualSegment.CreateLineAndArc(Vector3.zero, Vector3.forward, new Vector3(1, 0, 3), Vector3.right);

            Assert.Equal(2, path.FirstSegment.Length, 4);
            Assert.Equal(2 + HalfPi, path.Length, 4);
            // Interpolate takes a fraction of the total length, so 1 / (2 + π/2) means one metre
            // in, still on the line.
            VectorAssert.Near(new Vector3(0, 0, 1), path.Interpolate(1 / (2 + HalfPi), out var tangent));
            VectorAssert.Near(Vector3.forward, tangent);
            VectorAssert.Near(new Vector3(1, 0, 3), path.Interpolate(1, out tangent));
            VectorAssert.Near(Vector3.right, tangent);
        }

        [Theory]
        [InlineData(3f, 0f, 1f, 1f, 0f, 0f, true)]  // target turns first: arc, then line
        [InlineData(0f, 0f, 5f, 0f, 0f, 1f, false)] // parallel tangents: straight line
        public void DualSegmentEndsAtTheTarget(float x, float y, float z, float tx, float ty, float tz, bool arcFirst)
        {
            var path = DualSegment.CreateLineAndArc(Vector3.zero, Vector3.forward, new Vector3(x, y, z), new Vector3(tx, ty, tz));

            // FirstSegment.IsLine is false exactly when the path begins with the arc. A single
            // straight segment still has to end on the target with the target's tangent.
            Assert.Equal(arcFirst, !path.FirstSegment.IsLine);
            VectorAssert.Near(new Vector3(x, y, z), path.Interpolate(1, out var tangent));
            VectorAssert.Near(new Vector3(tx, ty, tz), tangent);
        }
    }
}
