// Stand-in for the Unity engine's UnityEngine.Random: only the members that src/ calls.
using System;

namespace UnityEngine
{
    /// <summary>Global seedable pseudo random generator (xorshift128); its whole state is Random.State.</summary>
    public static class Random
    {
        /// <summary>Complete generator state; storing and restoring it replays the sequence.</summary>
        [Serializable]
        public struct State
        {
            private uint m_s0;
            private uint m_s1;
            private uint m_s2;
            private uint m_s3;

            internal static State FromSeed(int seed)
            {
                State result = new State();
                result.m_s0 = (uint)seed;
                result.m_s1 = result.m_s0 * 1812433253u + 1u;
                result.m_s2 = result.m_s1 * 1812433253u + 1u;
                result.m_s3 = result.m_s2 * 1812433253u + 1u;
                return result;
            }

            internal uint Next()
            {
                uint t = m_s0 ^ (m_s0 << 11);
                m_s0 = m_s1;
                m_s1 = m_s2;
                m_s2 = m_s3;
                m_s3 = m_s3 ^ (m_s3 >> 19) ^ t ^ (t >> 8);
                return m_s3;
            }
        }

        private static State s_state = State.FromSeed(Environment.TickCount);

        public static State state
        {
            get => s_state;
            set => s_state = value;
        }

        public static void InitState(int seed)
        {
            s_state = State.FromSeed(seed);
        }

        /// <summary>Random float in [0, 1] (both ends inclusive).</summary>
        public static float value => (s_state.Next() & 0x7FFFFFu) / (float)0x7FFFFF;

        /// <summary>Random float in [minInclusive, maxInclusive].</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        /// <summary>Random int in [minInclusive, maxExclusive); minInclusive when the range is empty.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
            {
                return minInclusive;
            }
            uint span = (uint)(maxExclusive - minInclusive);
            return (int)(minInclusive + s_state.Next() % span);
        }
    }
}
