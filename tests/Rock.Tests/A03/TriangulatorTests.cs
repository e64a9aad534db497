/*
 * Exercises Triangulator, which takes Points and fills Triangles when Triangulate is called. The
 * point sets are a square with a centre point, a flat rhombus, a triangle far into negative
 * coordinates, and too few points. GetEdges is checked for the edge count and for which diagonal
 * of the rhombus is kept.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class TriangulatorTests
    {
        [Fact]
        public void SquareWithCenterGivesFourTrianglesAroundTheCenter()
        {
            var triangulator = new Triangulator();
            triangulator.Points.AddRange(new[] { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 2), new Vector2(0, 2), new Vector2(1, 1) });

            triangulator.Triangulate();

            Assert.Equal(4, triangulator.Triangles.Count);
            Assert.All(triangulator.Triangles, t => Assert.True(t.HasVertex(new Vector2(1, 1))));
            // Four triangles fanned around the centre give four outer edges plus four spokes, so
            // eight edges when shared ones count once.
            Assert.Equal(8, triangulator.GetEdges().Count);
        }

        [Fact]
        public void FlatRhombusTakesTheShortDiagonal()
        {
            var triangulator = new Triangulator();
            triangulator.Points.AddRange(new[] { new Vector2(0, 0), new Vector2(4, 0), new Vector2(2, 1), new Vector2(2, -1) });

            triangulator.Triangulate();

            var edges = triangulator.GetEdges();
            Assert.Equal(2, triangulator.Triangles.Count);
            // Keeping the long diagonal would leave (2,-1) inside the circumcircle of (0,0),
            // (4,0), (2,1), whose centre is (2,-1.5) with radius 2.5. The short diagonal, length
            // 2, is expected instead.
            Assert.Contains(new Triangulator.Edge(new Vector2(2, 1), new Vector2(2, -1)), edges);
            Assert.DoesNotContain(new Triangulator.Edge(new Vector2(0, 0), new Vector2(4, 0)), edges);
        }

        [Fact]
        public void NegativeCoordinatesFitInsideTheSuperTriangle()
        {
            var triangulator = new Triangulator();
            triangulator.Points.AddRange(new[] { new Vector2(-10, -10), new Vector2(-8, -10), new Vector2(-9, -8) });

            triangulator.Triangulate();

            // The single expected triangle uses exactly the three input points, so no triangle
            // touching a super-triangle corner remains for points far from the origin.
            var triangle = Assert.Single(triangulator.Triangles);
            Assert.True(triangulator.Points.All(triangle.HasVertex));
        }

        [Fact]
        public void FewerThanThreePointsThrow()
        {
            var triangulator = new Triangulator();
            triangulator.Points.Add(Vector2.zero);
            triangulator.Points.Add(Vector2.one);
            // Two points cannot form a triangle, and Triangulate is expected to throw
            // InvalidOperationException rather than return an empty result.
            Assert.Throws<InvalidOperationException>(triangulator.Triangulate);
        }
    }
}
