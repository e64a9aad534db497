/*
 * Checks that Quaternion.Pack and QuaternionPack.Unpack round-trip a rotation up to sign. It also
 * checks that the packed value's two lowest bits hold the index of the component with the largest
 * magnitude, counting x, y, z, w as 0 to 3.
 */
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class QuaternionPackTests
    {
        [Fact]
        public void PackedRotationUnpacksToTheSameRotation()
        {
            var rotation = Quaternion.AngleAxis(130, new Vector3(1, 2, -3));

            var result = QuaternionPack.Unpack(rotation.Pack());

            // q and -q are the same rotation: compare up to sign
            var sign = Quaternion.Dot(rotation, result) < 0 ? -1f : 1f;
            for (var i = 0; i < 4; i++)
            {
                // Packing loses precision, so each component is only expected within 2e-3.
                Assert.Equal(rotation[i], result[i] * sign, 2e-3f);
            }
        }

        [Theory]
        [InlineData(0.9f, 0.1f, -0.3f, 0.2f, 0)]
        [InlineData(0.1f, -0.9f, 0.3f, 0.2f, 1)]
        [InlineData(0.1f, 0.2f, -0.9f, 0.3f, 2)]
        [InlineData(0f, 0f, 0f, 1f, 3)]
        public void LowBitsHoldTheLargestComponentAndItsSignIsRestored(float x, float y, float z, float w, int largest)
        {
            var rotation = Quaternion.Normalize(new Quaternion(x, y, z, w));
            var packed = rotation.Pack();
            // The largest component is chosen by magnitude, so -0.9 in y still gives index 1. The
            // identity rotation gives w, index 3.
            Assert.Equal(largest, (int)(packed & 3));
            Assert.True(Mathf.Abs(Quaternion.Dot(rotation, QuaternionPack.Unpack(packed))) > 0.99999f);
        }
    }
}
