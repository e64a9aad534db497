using System;
using UnityEngine;
using static UnityEngine.Random;

namespace Rock
{
    public static class RandomUtil
    {
        /// <summary>
        /// Restores the Random.state captured when the token was made. Dispose is only reachable
        /// through IDisposable, which in practice means a using block.
        /// </summary>
        public struct StateToken : IDisposable
        {
            public readonly State State;
            public StateToken(State state)
            {
                State = state;
            }
            void IDisposable.Dispose()
            {
                UnityEngine.Random.state = State;
            }
        }

        /// <summary>
        /// Box–Muller sine branch: each call uses two uniform samples and returns one normal
        /// sample.
        /// </summary>
        public static float GaussianValue
        {
            get
            {
                float x1;
                // Random.value can return 0, and Log(0) is -infinity, so only strictly positive x1
                // is accepted.
                do
                {
                    x1 = UnityEngine.Random.value;
                }
                while (x1 <= 0f);
                float x2 = UnityEngine.Random.value;
                // extracted from current position on the sine wave
                // random() * 2 * π gives us uniformly random rotation between 0 and 360 degrees
                // Sqrt(-2 * Ln(x1)) is a mathematical way to convert a uniformly distributed random sample 
                // into a normally distributed random sample
                return Mathf.Sqrt(-2.0f * Mathf.Log(x1)) * Mathf.Sin((2f * Mathf.PI) * x2);
            }
        }
        /// <summary>
        /// Example: x1 = 0.5 and x2 = 0.25 give 1.177. With stdDev 2 and mean 10, that becomes
        /// 12.35.
        /// </summary>
        public static float Gaussian(float stdDev = 1f, float mean = 0f)
        {
            return mean + stdDev * GaussianValue;
        }

        //===============================================================================================================
        public static StateToken PushState(State state)
        {
            // The previous state is captured before it is replaced. Nested tokens must be disposed
            // in reverse order to end on the outermost state.
            var token = new StateToken(UnityEngine.Random.state);
            UnityEngine.Random.state = state;
            return token;
        }
        public static StateToken PushState(int seed)
        {
            var token = new StateToken(UnityEngine.Random.state);
            UnityEngine.Random.InitState(seed);
            return token;
        }
    }
}
