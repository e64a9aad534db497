/*
 * Checks Bounds helpers: transforming a box by a matrix, growing a box by another box placed
 * through a matrix, and testing whether one box lies inside another.
 */
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class BoundsExtensionsTests
    {
        [Fact]
        public void TransformGivesTheBoxAroundTheMovedCorners()
        {
            // The box spans x 0..2 and y, z −1..1. Rotating 90 degrees about +Y sends x to −z and
            // z to x, giving x −1..1 and z −2..0. Moving 5 along z gives z 3..5, so the centre is
            // (0,0,4) and the size stays 2.
            var box = new Bounds(new Vector3(1, 0, 0), new Vector3(2, 2, 2));
            var matrix = Matrix4x4.TRS(new Vector3(0, 0, 5), Quaternion.AngleAxis(90, Vector3.up), Vector3.one);

            var result = box.Transform(matrix);

            VectorAssert.Near(new Vector3(0, 0, 4), result.center);
            VectorAssert.Near(new Vector3(2, 2, 2), result.size);
        }

        [Fact]
        public void EncapsulateGrowsToTheScaledBox()
        {
            var box = new Bounds(Vector3.zero, Vector3.one);
            // The other box spans x 1.5..2.5, and the x scale of 2 moves it to 3..5. The union
            // therefore runs from −0.5 to 5 in x and keeps ±0.5 on the other axes.
            var result = box.Encapsulate(new Bounds(new Vector3(2, 0, 0), Vector3.one), Matrix4x4.Scale(new Vector3(2, 1, 1)));
            VectorAssert.Near(new Vector3(-0.5f, -0.5f, -0.5f), result.min);
            VectorAssert.Near(new Vector3(5, 0.5f, 0.5f), result.max);
        }

        [Theory]
        [InlineData(0f, 1f, true)]
        [InlineData(0f, 4f, true)]    // equal boxes
        [InlineData(1.5f, 2f, false)] // sticks out
        [InlineData(10f, 1f, false)]  // outside
        public void ContainsOnlyWhenTheOtherBoxFitsInside(float x, float size, bool expected)
        {
            // The outer box spans −2..2 on each axis. An identical box counts as contained, while
            // x = 1.5 with size 2 reaches 2.5 and sticks out.
            var outer = new Bounds(Vector3.zero, Vector3.one * 4);
            Assert.Equal(expected, outer.Contains(new Bounds(new Vector3(x, 0, 0), Vector3.one * size)));
        }
    }
}
