/*
 * Checks the 3D intersection helpers in Collisions: rays against box, sphere, plane, disc,
 * triangle and capsule; a line and a circle against a sphere; closest points of two lines;
 * projecting a point onto a segment; and box against triangle. Most cases use unit shapes at the
 * origin so that the expected numbers can be worked out by hand. Many also check the out values on
 * a miss, not just the hit flag.
 */
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class CollisionsTests
    {
        /// <summary>
        /// The unit box from the origin to (1,1,1), shared by the ray-box tests.
        /// </summary>
        private static readonly Vector3 BoxMin = Vector3.zero;
        private static readonly Vector3 BoxMax = Vector3.one;

        [Fact]
        public void RayHitsTheBoxAtItsEntryFace()
        {
            // The ray reaches the x = 0 face after 5 units, and the normal of that entry face
            // points along −x.
            Assert.True(Collisions.RayIntersectsBox(new Vector3(-5, 0.5f, 0.5f), Vector3.right, BoxMin, BoxMax, out Vector3 normal, out float distance));
            Assert.Equal(5f, distance, 4);
            VectorAssert.Near(Vector3.left, normal);

            // This overload returns the hit point instead of the distance. Coming down from y = 4,
            // the ray meets the top face y = 1, whose normal is +y.
            Assert.True(Collisions.RayIntersectsBox(new Vector3(0.5f, 4, 0.5f), Vector3.down, BoxMin, BoxMax, out Vector3 point, out normal));
            VectorAssert.Near(new Vector3(0.5f, 1, 0.5f), point);
            VectorAssert.Near(Vector3.up, normal);
        }

        [Theory]
        [InlineData(0.5f, 0.5f, 0.5f, 1f, 0f, 0f, true, 0f)]   // inside: distance 0
        [InlineData(-5f, 2f, 0.5f, 1f, 0f, 0f, false, 0f)]     // parallel, outside the y slab
        [InlineData(-5f, 0.5f, 0.5f, -1f, 0f, 0f, false, 0f)]  // pointing away
        [InlineData(-5f, 3f, 0.5f, 0.7071068f, -0.7071068f, 0f, false, 0f)] // slabs do not overlap
        public void RayBoxBranches(float px, float py, float pz, float dx, float dy, float dz, bool hit, float expected)
        {
            // On a miss the distance is expected to be 0. In the diagonal row the ray is inside
            // the x slab for t 7.07..8.49 but inside the y slab only for t 2.83..4.24, so the
            // ranges never overlap.
            Assert.Equal(hit, Collisions.RayIntersectsBox(new Vector3(px, py, pz), new Vector3(dx, dy, dz), BoxMin, BoxMax, out Vector3 _, out float distance));
            Assert.Equal(expected, distance, 4);
        }

        [Theory]
        [InlineData(-5f, 1f, true, 4f)]   // outside, facing the sphere
        [InlineData(0f, 1f, true, 0f)]    // inside: 0
        [InlineData(-5f, -1f, false, 0f)] // facing away
        public void RayAgainstSphere(float x, float direction, bool hit, float expected)
        {
            // From x = −5 facing +x, the ray meets x = −1 after 4. A start inside the sphere
            // returns 0.
            Assert.Equal(hit, Collisions.RayIntersectsSphere(new Vector3(x, 0, 0), new Vector3(direction, 0, 0), Vector3.zero, 1, out var distance));
            if (hit)
            {
                Assert.Equal(expected, distance, 4);
            }
        }

        [Fact]
        public void LineThatPointsAwayStillHasBothIntersections()
        {
            // Points are start + t·(0,0,−1), so z = −1 gives t = −4 and z = 1 gives t = −6. Both
            // are negative, and d0 holds the smaller.
            Assert.True(Collisions.LineIntersectsSphere(new Vector3(0, 0, -5), Vector3.back, Vector3.zero, 1, out var d0, out var d1));
            Assert.Equal(-6f, d0, 4);
            Assert.Equal(-4f, d1, 4);
        }

        [Fact]
        public void CircleCutsSphereInTwoPoints()
        {
            // The unit circle lies in the xz-plane and the unit sphere sits at (1,0,0). Solving x²
            // + z² = 1 and (x − 1)² + z² = 1 gives x = 0.5 and z = ±0.866, with positive z first.
            Assert.True(Collisions.CircleIntersectsSphere(Vector3.zero, Vector3.up, 1, Vector3.right, 1, out var p0, out var p1));
            VectorAssert.Near(new Vector3(0.5f, 0, 0.8660254f), p0);
            VectorAssert.Near(new Vector3(0.5f, 0, -0.8660254f), p1);
        }

        [Theory]
        [InlineData(5f, 0f, 1f)]   // cut circle beside the circle
        [InlineData(0f, 0.5f, 2f)] // concentric cut circle
        [InlineData(0f, 5f, 1f)]   // sphere misses the plane
        public void CircleMissesSphereWithoutNaN(float x, float y, float radius)
        {
            // Rows: a sphere too far to the side; a sphere 0.5 above the plane whose cut has
            // radius about 1.94 around the same centre and never touches the unit circle; and a
            // sphere that does not reach the plane. Every row expects zero vectors out, not NaN.
            Assert.False(Collisions.CircleIntersectsSphere(Vector3.zero, Vector3.up, 1, new Vector3(x, y, 0), radius, out var p0, out var p1));
            Assert.Equal(Vector3.zero, p0);
            Assert.Equal(Vector3.zero, p1);
        }

        [Fact]
        public void ClosestPointsOfSkewAndParallelLines()
        {
            // The first line's nearest point is (2,0,0), at parameter 2. The second line's nearest
            // point is (2,1,0), reached from z = 3 with t = −3.
            Assert.True(Collisions.ClosestPointsOnTwoLines(Vector3.zero, Vector3.right, new Vector3(2, 1, 3), Vector3.forward, out var param0, out var param1));
            Assert.Equal(2f, param0, 4);
            Assert.Equal(-3f, param1, 4);
            // The point between the lines is the midpoint (2,0.5,0) of those two nearest points.
            VectorAssert.Near(new Vector3(2, 0.5f, 0), Collisions.ClosestPointBetweenLines(Vector3.zero, Vector3.right, new Vector3(2, 1, 3), Vector3.forward));

            // Right and left are parallel, so there is no single closest pair and the call returns
            // false. The point between the lines is then expected at the origin.
            Assert.False(Collisions.ClosestPointsOnTwoLines(Vector3.zero, Vector3.right, Vector3.up, Vector3.left, out _, out _));
            VectorAssert.Near(Vector3.zero, Collisions.ClosestPointBetweenLines(Vector3.zero, Vector3.right, Vector3.up, Vector3.left));
        }

        [Theory]
        [InlineData(1f, 5f, 0.25f)]
        [InlineData(-2f, 0f, -0.5f)]
        public void PointLineInterpolatorProjectsOntoTheLine(float x, float y, float expected)
        {
            // The projection is divided by the segment length of 4 and not clamped, so x = 1 gives
            // 0.25 and x = −2 gives −0.5. The y offset does not affect the result.
            Assert.Equal(expected, Collisions.PointLineInterpolator(Vector3.zero, new Vector3(4, 0, 0), new Vector3(x, y, 0)), 4);
            // A zero-length line gives 0 for any point.
            Assert.Equal(0f, Collisions.PointLineInterpolator(Vector3.one, Vector3.one, new Vector3(x, y, 0)));
        }

        [Theory]
        [InlineData(0f, 3f, 0f, -1f, true, 3f)]   // from above
        [InlineData(0f, 3f, 0f, 1f, false, 0f)]   // behind
        [InlineData(0f, 3f, 1f, 0f, false, 0f)]   // parallel
        public void RaycastAgainstPlane(float x, float y, float dx, float dy, bool hit, float expected)
        {
            // A normal of up with distance 0 describes the plane y = 0. A ray moving down from y =
            // 3 enters it after 3.
            Assert.Equal(hit, Collisions.Raycast(Vector3.up, 0, new Vector3(x, y, 0), new Vector3(dx, dy, 0), out var enter));
            if (hit)
            {
                Assert.Equal(expected, enter, 4);
            }
        }

        [Theory]
        [InlineData(0f, true)]
        [InlineData(2f, false)]  // hits the plane outside the disc
        public void RayAgainstDisc(float x, bool hit)
        {
            // Both rows expect a distance of 5 to the disc's plane, even when the hit point at x =
            // 2 lies outside radius 1.
            Assert.Equal(hit, Collisions.RayIntersectsCircle(new Vector3(x, 5, 0), Vector3.down, Vector3.zero, Vector3.up, 1, out var distance));
            Assert.Equal(5f, distance, 4);
        }

        [Theory]
        [InlineData(0.2f, 0.2f, 10f, true)]
        [InlineData(0.2f, 0.2f, 0.5f, false)] // beyond the limit
        [InlineData(0.8f, 0.8f, 10f, false)]  // outside the triangle
        public void RayAgainstTriangle(float x, float z, float limit, bool hit)
        {
            var ray = new Ray(new Vector3(x, 1, z), Vector3.down);
            // The triangle (0,0,0), (1,0,0), (0,0,1) lies in the xz-plane: (0.2,0.2) is inside
            // because x + z ≤ 1, and (0.8,0.8) is not. A hit lies 1 below the start, and on a miss
            // the distance is expected to equal the limit.
            Assert.Equal(hit, Collisions.RayIntersectsTriangle(ray, Vector3.zero, Vector3.right, Vector3.forward, limit, out var distance));
            Assert.Equal(hit ? 1f : limit, distance, 4);
        }

        [Theory]
        [InlineData(-5f, 1f, 0f, 1f, 0f, Collisions.CapsuleHitResult.Body, 4.5f)]
        [InlineData(-3f, -3f, 0f, 1f, 1f, Collisions.CapsuleHitResult.CapA, 3.7426407f)]
        [InlineData(-3f, 5f, 0f, 1f, -1f, Collisions.CapsuleHitResult.CapB, 3.7426407f)]
        [InlineData(0f, 1f, 0f, 1f, 0f, Collisions.CapsuleHitResult.Interior, 0f)]
        [InlineData(-5f, 5f, 0f, 1f, 0f, Collisions.CapsuleHitResult.NoHit, 0f)]
        public void RayAgainstCapsule(float px, float py, float pz, float dx, float dy, Collisions.CapsuleHitResult expected, float expectedDistance)
        {
            // The capsule runs from (0,0,0) to (0,2,0) with radius 0.5. The diagonal rows aim
            // through a cap centre from 3√2 ≈ 4.2426 away, so they hit 0.5 earlier, at 3.7426. The
            // body row meets x = −0.5 after 4.5, and the miss row passes at y = 5, above the top
            // at 2.5.
            var direction = new Vector3(dx, dy, 0).normalized;
            var hit = Collisions.RayIntersectsCapsule(new Vector3(px, py, pz), direction, Vector3.zero, new Vector3(0, 2, 0), 0.5f, out var distance, out var result);
            Assert.Equal(expected != Collisions.CapsuleHitResult.NoHit, hit);
            Assert.Equal(expected, result);
            Assert.Equal(expectedDistance, distance, 4);
        }

        [Fact]
        public void CapsuleWithoutLengthIsASphere()
        {
            // With both ends at the origin the capsule is a sphere of radius 1. The hit is
            // reported as CapA at distance 4.
            Assert.True(Collisions.RayIntersectsCapsule(new Vector3(-5, 0, 0), Vector3.right, Vector3.zero, Vector3.zero, 1, out var distance, out var result));
            Assert.Equal(Collisions.CapsuleHitResult.CapA, result);
            Assert.Equal(4f, distance, 4);
        }

        [Theory]
        [InlineData(1f, true)]     // plane x+y+z=1 passes through the box
        [InlineData(2.9f, true)]   // cuts the corner
        [InlineData(3.1f, false)]  // misses the corner though the boxes of both overlap
        public void BoxAgainstTriangle(float s, bool expected)
        {
            // The box spans −1..1. The triangle's corners lie on the axes and on the plane x + y +
            // z = s, and within the box that sum reaches at most 3, at the (1,1,1) corner.
            var box = new Bounds(Vector3.zero, Vector3.one * 2);
            Assert.Equal(expected, Collisions.BoxIntersectsTriangle(box, new Vector3(s, 0, 0), new Vector3(0, s, 0), new Vector3(0, 0, s)));
        }
    }
}
