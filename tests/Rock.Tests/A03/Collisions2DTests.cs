/*
 * Checks 2D ray and line intersection with a circle of radius 1 at the origin. A ray counts only
 * hits ahead of its start and gives one distance, while a line gives both signed parameters.
 */
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class Collisions2DTests
    {
        [Fact]
        public void RayFromOutsideHitsTheNearSideOfTheCircle()
        {
            Assert.True(Collisions2D.RayIntersectsCircle(new Vector2(-5, 0), new Vector2(1, 0), Vector2.zero, 1, out var distance));
            // The ray starts 5 from the centre and meets the near edge at x = −1, a distance of 4.
            Assert.Equal(4f, distance, 4);
        }

        [Theory]
        [InlineData(0f, 0f, 1f, 0f, true, 1f)]      // inside: exit distance
        [InlineData(-5f, 0f, -1f, 0f, false, 0f)]   // pointing away
        [InlineData(-5f, 2f, 1f, 0f, false, 0f)]    // passes above
        public void RayRules(float px, float py, float dx, float dy, bool hit, float expected)
        {
            // From inside the circle, the reported distance is the exit point at radius 1.
            Assert.Equal(hit, Collisions2D.RayIntersectsCircle(new Vector2(px, py), new Vector2(dx, dy), Vector2.zero, 1, out var distance));
            if (hit)
            {
                Assert.Equal(expected, distance, 4);
            }
        }

        [Fact]
        public void LineBehindTheStartStillIntersects()
        {
            // Points are start + t·direction with direction −x, so x = −1 gives t = −4 and x = 1
            // gives t = −6. The smaller value comes out first, in d0.
            Assert.True(Collisions2D.LineIntersectsCircle(new Vector2(-5, 0), new Vector2(-1, 0), Vector2.zero, 1, out var d0, out var d1));
            Assert.Equal(-6f, d0, 4);
            Assert.Equal(-4f, d1, 4);
        }
    }
}
