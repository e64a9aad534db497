/*
 * Provides xUnit assertions that two Vector3 or Vector2 values lie within a Euclidean distance of
 * each other, 1e-4 by default, with a failure message that prints both vectors component by
 * component.
 */
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    internal static class VectorAssert
    {
        public static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-4f)
        {
            // Distance is compared, not each component: (1e-4, 1e-4, 0) is about 1.41e-4 from zero
            // and fails the default.
            Assert.True((expected - actual).magnitude <= tolerance, $"expected {Format(expected)}, got {Format(actual)}");
        }

        public static void Near(Vector2 expected, Vector2 actual, float tolerance = 1e-4f)
        {
            Assert.True((expected - actual).magnitude <= tolerance, $"expected ({expected.x}, {expected.y}), got ({actual.x}, {actual.y})");
        }

        private static string Format(Vector3 v) => $"({v.x}, {v.y}, {v.z})";
    }
}
