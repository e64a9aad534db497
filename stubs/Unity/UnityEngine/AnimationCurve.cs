// Stand-in for the Unity engine's UnityEngine.AnimationCurve: keys sorted by time, evaluated as cubic Hermite segments with the key tangents; clamped before the first key, after the last as postWrapMode says.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        private Keyframe[] m_keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        /// <summary>A copy of the keys, as in Unity.</summary>
        public Keyframe[] keys
        {
            get => (Keyframe[])m_keys.Clone();
            set
            {
                m_keys = (Keyframe[])value.Clone();
                Array.Sort(m_keys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public int length => m_keys.Length;

        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        /// <summary>A straight line between two keys.</summary>
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            // When the two times are equal, this stub makes two flat keys, while Unity returns a
            // curve holding only the start key.
            float slope = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return new AnimationCurve(new Keyframe(timeStart, value), new Keyframe(timeEnd, value));
        }

        /// <summary>Ease in and out between two keys: zero tangents.</summary>
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            // As in Linear, equal times give two keys here, but one key in Unity.
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public float Evaluate(float time)
        {
            if (m_keys.Length == 0)
            {
                return 0f;
            }
            Keyframe first = m_keys[0];
            Keyframe last = m_keys[m_keys.Length - 1];
            float span = last.time - first.time;
            // Once (the same value as Clamp) ping-pongs here like PingPong, while Unity clamps it
            // as ClampForever does.
            if (time > last.time && span > 0f && postWrapMode != WrapMode.ClampForever)
            {
                float t = Mathf.Repeat(time - first.time, postWrapMode == WrapMode.Loop ? span : 2f * span);
                time = first.time + (t > span ? 2f * span - t : t);
            }
            if (time <= first.time)
            {
                return first.value;
            }
            if (time >= last.time)
            {
                return last.value;
            }
            int i = 1;
            while (m_keys[i].time < time)
            {
                i++;
            }
            Keyframe a = m_keys[i - 1];
            Keyframe b = m_keys[i];
            float dt = b.time - a.time;
            float s = (time - a.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * a.outTangent * dt
                + (3f * s2 - 2f * s3) * b.value + (s3 - s2) * b.inTangent * dt;
        }
    }
}
