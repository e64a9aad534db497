using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class RotationFlagsTests
    {
        [Fact]
        public void ToMatrixWithCenterRotatesAboutTheCenter()
        {
            var matrix = RotationFlags.Rotate90.ToMatrix(new Vector2(1, 1));
            A03Assert.Near(new Vector2(1, 2), matrix.MultiplyPoint(new Vector2(2, 1)));
            A03Assert.Near(new Vector2(1, 1), matrix.MultiplyPoint(new Vector2(1, 1)));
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
            A03Assert.Near(new Vector2(x, y), flags.ToMatrix().MultiplyPoint(new Vector2(2, 3)));
        }
    }
}
