// Stand-in for the Unity engine's UnityEngine.AnimationCurve: keys with tangents, evaluated as cubic Hermite segments.
namespace UnityEngine
{
    public class AnimationCurve
    {
        private readonly float[] m_times;
        private readonly float[] m_values;
        private readonly float[] m_tangents;

        private AnimationCurve(float[] times, float[] values, float[] tangents)
        {
            m_times = times;
            m_values = values;
            m_tangents = tangents;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = timeEnd == timeStart ? 0 : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new[] { timeStart, timeEnd }, new[] { valueStart, valueEnd }, new[] { slope, slope });
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return new AnimationCurve(new[] { timeStart, timeEnd }, new[] { value, value }, new[] { 0f, 0f });
        }

        /// <summary>Value at time; held at the first/last key outside the keys' range.</summary>
        public float Evaluate(float time)
        {
            int last = m_times.Length - 1;
            if (time <= m_times[0])
            {
                return m_values[0];
            }
            if (time >= m_times[last])
            {
                return m_values[last];
            }
            int i = 0;
            while (time > m_times[i + 1])
            {
                i++;
            }
            float dt = m_times[i + 1] - m_times[i];
            float t = (time - m_times[i]) / dt;
            float t2 = t * t, t3 = t2 * t;
            return (2 * t3 - 3 * t2 + 1) * m_values[i] + (t3 - 2 * t2 + t) * dt * m_tangents[i]
                + (-2 * t3 + 3 * t2) * m_values[i + 1] + (t3 - t2) * dt * m_tangents[i + 1];
        }
    }
}
