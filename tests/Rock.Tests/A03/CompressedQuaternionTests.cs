/*
 * Checks that CompressedQuaternionI keeps a rotation as an integer axis plus an angle snapped to
 * quarter turns of pi/2 and wrapped into one full turn. It is built both from a Unity Quaternion
 * and from an integer axis with a float angle.
 */
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class CompressedQuaternionTests
    {
        [Fact]
        public void QuarterTurnSurvivesCompression()
        {
            var rotation = Quaternion.AngleAxis(-90, Vector3.up);

            var compressed = new CompressedQuaternionI(rotation);

            // AngleAxis(-90, up) reads back as a positive quarter turn about -Y, so the axis is
            // (0,-1,0) and the angle is pi/2.
            Assert.Equal(new Vector3I(0, -1, 0), compressed.Axis);
            Assert.Equal(Mathf.PI / 2, compressed.Angle, 5);
            // The compressed value converts back to a Quaternion. Since q and -q are the same
            // rotation, the absolute dot product is compared.
            Assert.True(Mathf.Abs(Quaternion.Dot(rotation, compressed)) > 0.99999f);
        }

        [Theory]
        [InlineData(1, 0, 0, 0.5f, 1, 0, 0, 0.5f)]
        [InlineData(0, 0, -1, 1f, 0, 0, -1, 1f)]
        [InlineData(0, 1, 0, 4.5f, 0, 1, 0, 0.5f)]    // wraps at a full turn
        [InlineData(0, 1, 0, -0.5f, 0, 1, 0, 1.5f)]   // negative angles wrap to positive
        [InlineData(0, 1, 0, 0.6f, 0, 1, 0, 0.5f)]    // snaps to the nearest quarter
        [InlineData(2, -5, 1, 0.5f, 0, -1, 0, 0.5f)]  // the dominant axis wins
        public void AxisAndQuarterTurnsArePacked(int x, int y, int z, float turnsOfPi, int ax, int ay, int az, float expectedTurnsOfPi)
        {
            // turnsOfPi is in units of pi. With 4.5, the angle 4.5π loses two full turns and
            // leaves 0.5π. With -0.5, adding 2π gives 1.5π.
            var compressed = new CompressedQuaternionI(new Vector3I(x, y, z), turnsOfPi * Mathf.PI);

            Assert.Equal(new Vector3I(ax, ay, az), compressed.Axis);
            Assert.Equal(expectedTurnsOfPi * Mathf.PI, compressed.Angle, 5);
        }
    }
}
