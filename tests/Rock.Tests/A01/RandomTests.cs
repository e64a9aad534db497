/*
 * Tests RandomSelectionEnumerator and the RandomUtil helpers. Each test seeds UnityEngine.Random
 * first, so its draws are repeatable. The results are checked for distinct picks, for restoring
 * the generator's state, and for Gaussian statistics over many samples.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Rock.Tests
{
    public class RandomTests
    {
        [Theory]
        [InlineData(3, 3)]
        [InlineData(9, 5)]
        public void RandomSelectionPicksDistinctItems(int wanted, int expected)
        {
            UnityEngine.Random.InitState(5);
            var items = new List<int> { 1, 2, 3, 4, 5 };
            var picked = new List<int>();

            foreach (int item in new RandomSelectionEnumerator<int>(items, wanted))
            {
                picked.Add(item);
            }

            Assert.Equal(expected, picked.Count);
            Assert.Equal(expected, picked.Distinct().Count());
            Assert.All(picked, i => Assert.Contains(i, items));
        }

        [Fact]
        public void PushStateSeedsAndRestoresTheGenerator()
        {
            UnityEngine.Random.InitState(1);
            float inside;
            using (RandomUtil.PushState(42))
            {
                inside = UnityEngine.Random.value;
            }
            // This draw is compared below with the first value of seed 1. If they match, the draw
            // inside the using block did not advance the outer sequence, and disposing restored
            // the state.
            float after = UnityEngine.Random.value;

            UnityEngine.Random.InitState(42);
            Assert.Equal(UnityEngine.Random.value, inside);
            UnityEngine.Random.InitState(1);
            Assert.Equal(UnityEngine.Random.value, after);
        }

        [Fact]
        public void GaussianHasTheRequestedMeanAndDeviation()
        {
            UnityEngine.Random.InitState(7);
            var samples = new List<double>();
            for (int i = 0; i < 4000; i++)
            {
                // The asserts expect a mean near 10 and a deviation near 2, so the arguments are
                // in the order deviation, then mean.
                samples.Add(RandomUtil.Gaussian(2f, 10f));
            }

            double mean = samples.Average();
            double deviation = System.Math.Sqrt(samples.Average(s => (s - mean) * (s - mean)));

            // With 4000 samples the standard error of the mean is about 2 / sqrt(4000), roughly
            // 0.032, so the bound of ±0.15 is close to 5 standard errors.
            Assert.InRange(mean, 9.85, 10.15);
            Assert.InRange(deviation, 1.9, 2.1);
        }

        [Fact]
        public void GaussianStaysFiniteWhenTheUniformValueIsZero()
        {
            // This seed's first uniform value is exactly 0, and GaussianValue must still come out
            // finite for that draw.
            UnityEngine.Random.InitState(3351175);
            Assert.Equal(0f, UnityEngine.Random.value);

            UnityEngine.Random.InitState(3351175);
            Assert.True(float.IsFinite(RandomUtil.GaussianValue));
        }
    }
}
