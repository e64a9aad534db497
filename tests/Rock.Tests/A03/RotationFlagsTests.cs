/*
 * Checks that RotationFlags.ToMatrix builds a Matrix3x2 that applies its flags in a fixed order:
 * the 90-degree turn, then the 180-degree turn, then FlipX, then FlipY. The center overload
 * rotates about a given point instead of the origin.
 */
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class RotationFlagsTests
    {
        // v' = v * M (row vector)
        static Vector2 Apply(Matrix3x2 m, Vector2 p) => new Vector2(p.x * m.m11 + p.y * m.m21 + m.m31, p.x * m.m12 + p.y * m.m22 + m.m32);

        [Fact]
        public void ToMatrixWithCenterRotatesAboutTheCenter()
        {
            var matrix = RotationFlags.Rotate90.ToMatrix(new Vector2(1, 1));
            // About the centre (1,1), the point (2,1) is offset (1,0). A counter-clockwise quarter
            // turn makes that (0,1), which lands at (1,2), while the centre itself stays fixed.
            VectorAssert.Near(new Vector2(1, 2), Apply(matrix, new Vector2(2, 1)));
            VectorAssert.Near(new Vector2(1, 1), Apply(matrix, new Vector2(1, 1)));
        }

        [Theory]
        [InlineData((RotationFlags)0, 2, 3)]
        [InlineData(RotationFlags.Rotate90, -3, 2)]
        [InlineData(RotationFlags.Rotate180, -2, -3)]
        [InlineData(RotationFlags.Rotate90 | RotationFlags.Rotate180, 3, -2)]
        [InlineData(RotationFlags.FlipX, -2, 3)]
        [InlineData(RotationFlags.FlipY, 2, -3)]
        [InlineData(RotationFlags.Rotate90 | RotationFlags.FlipX, 3, 2)] // rotate first, then flip
        [InlineData(RotationFlags.Rotate90 | RotationFlags.FlipX | RotationFlags.FlipY, 3, -2)]
        public void FlagsComposeInOrderRotate90Rotate180FlipXFlipY(RotationFlags flags, float x, float y)
        {
            // Starting from (2,3), Rotate90 gives (-3,2) and Rotate180 gives (-2,-3). With both
            // set, that is 270 degrees, giving (3,-2). FlipX then negates x after the turn, so
            // Rotate90 | FlipX gives (3,2).
            VectorAssert.Near(new Vector2(x, y), Apply(flags.ToMatrix(), new Vector2(2, 3)));
        }
    }
}
