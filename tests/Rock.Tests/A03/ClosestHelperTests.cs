/*
 * Checks ClosestHelper, which keeps the candidate with the lowest metric below a starting limit.
 * The metric comes either from a metric struct or from a precomputed value. At places Transforms
 * on the x axis at known distances from the origin.
 */
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class ClosestHelperTests
    {
        /// <summary>
        /// The distance is the position's magnitude, so negative x counts by size: At(-3) measures
        /// 3.
        /// </summary>
        private struct DistanceFromOrigin : ClosestHelperExtensions.IMetric<Transform>
        {
            public float Eval(Transform obj) => obj.position.magnitude;
        }

        private static Transform At(float x)
        {
            var transform = new GameObject("at " + x).transform;
            transform.position = new Vector3(x, 0, 0);
            return transform;
        }

        [Fact]
        public void KeepsTheNearestComponent()
        {
            var helper = new ClosestHelper<Transform>(float.MaxValue);
            var near = At(2);

            // 5 beats the float.MaxValue start and 2 beats 5, but 3 does not beat 2. Include
            // therefore returns false for the last call, and Result stays near.
            Assert.True(helper.Include(At(5), new DistanceFromOrigin()));
            Assert.True(helper.Include(near, new DistanceFromOrigin()));
            Assert.False(helper.Include(At(-3), new DistanceFromOrigin()));

            Assert.Same(near, helper.Result);
            Assert.Equal(2f, helper.ResultMetric, 5);
        }

        [Fact]
        public void CanIncludeMeasuresWithoutKeeping()
        {
            var helper = new ClosestHelper<Transform>(10);
            var candidate = At(4);

            // 4 is under the limit of 10, so CanInclude returns true and reports 4, but Result
            // stays null because nothing is stored. 12 exceeds the limit.
            Assert.True(helper.CanInclude(candidate, new DistanceFromOrigin(), out var distance));
            Assert.Equal(4f, distance, 5);
            Assert.Null(helper.Result);
            Assert.False(helper.CanInclude(At(12), new DistanceFromOrigin(), out _));
        }

        [Fact]
        public void EqualMetricDoesNotReplace()
        {
            var helper = new ClosestHelper<Transform>(float.MaxValue);
            var first = At(1);
            helper.Include(first, 3f);

            // A metric equal to the current best (3 against 3) does not count as an improvement,
            // so the first candidate stays.
            Assert.False(helper.Include(At(2), 3f));
            Assert.Same(first, helper.Result);
        }
    }
}
