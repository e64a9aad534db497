/*
 * Checks the AxisFlags extension methods: listing the set flags, converting flags to an integer
 * vector and a float vector back to flags, inverting signs, rotating by a quaternion, and
 * splitting flags into per-axis, positive and negative masks.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class AxisFlagsTests
    {
        [Fact]
        public void FlagsIterateConvertInvertAndRotate()
        {
            var flags = AxisFlags.PositiveX | AxisFlags.NegativeY | AxisFlags.PositiveZ;

            // The set flags are expected in X, Y, Z order.
            Assert.Equal(new[] { AxisFlags.PositiveX, AxisFlags.NegativeY, AxisFlags.PositiveZ }, new List<AxisFlags>(flags.Iterate()));
            // Each positive flag adds 1 on its axis and each negative flag adds −1.
            Assert.Equal(new Vector3I(1, -1, 1), flags.ToVector());
            // Invert swaps the sign of every set flag.
            Assert.Equal(AxisFlags.NegativeX | AxisFlags.PositiveY | AxisFlags.NegativeZ, flags.Invert());

            // Left-handed: 90 degrees about +Y turns +Z (forward) into +X and +X into -Z.
            var turn = Quaternion.AngleAxis(90, Vector3.up);
            Assert.Equal(AxisFlags.PositiveX | AxisFlags.NegativeZ, (AxisFlags.PositiveX | AxisFlags.PositiveZ).Rotate(turn));
            // The inverse is −90 degrees about +Y, so +Z goes to −X.
            Assert.Equal(AxisFlags.NegativeX, AxisFlags.PositiveZ.RotateInverse(turn));
            // −Z becomes −X, and −Y lies on the rotation axis, so it stays.
            Assert.Equal(AxisFlags.NegativeX | AxisFlags.NegativeY, (AxisFlags.NegativeZ | AxisFlags.NegativeY).Rotate(turn));
        }

        [Fact]
        public void AxesCountBothSignsAndPositiveNegativeSplit()
        {
            var flags = AxisFlags.PositiveX | AxisFlags.NegativeX | AxisFlags.NegativeZ;
            // An axis counts once if either sign is set: X has both signs and Z has only the
            // negative.
            Assert.Equal(new Vector3I(1, 0, 1), flags.GetAxes());
            Assert.Equal(new Vector3I(1, 0, 0), flags.GetPositive());
            Assert.Equal(new Vector3I(1, 0, 1), flags.GetNegative());
            // +X and −X cancel to 0, leaving −1 from NegativeZ.
            Assert.Equal(new Vector3I(0, 0, -1), flags.ToVector());
        }

        [Theory]
        [InlineData(0.4f, -0.6f, 0f, AxisFlags.PositiveX | AxisFlags.NegativeY)]
        [InlineData(0.04f, -0.04f, 1f, AxisFlags.PositiveZ)] // below 0.05 rounds to zero
        public void ToFlagsTakesSignsAfterRounding(float x, float y, float z, AxisFlags expected)
        {
            // 0.4 and −0.6 give +X and −Y, and z = 0 gives no flag.
            Assert.Equal(expected, AxisFlagsExtensions.ToFlags(new Vector3(x, y, z)));
        }

        [Fact]
        public void CombineSetsPositiveAndNegativeFlagsFromNonZeroComponents()
        {
            // Going by the expected value, the first vector's non-zero components set positive
            // flags and the second's set negative flags whatever their sign, so z = 1 there gives
            // NegativeZ. The 0.01 in y adds no flag.
            Assert.Equal(AxisFlags.PositiveX | AxisFlags.NegativeX | AxisFlags.NegativeZ,
                AxisFlagsExtensions.Combine(new Vector3(1, 0.01f, 0), new Vector3(-1, 0, 1)));
        }
    }
}
