// Stand-in for the Unity engine's UnityEngine.WaitForSecondsRealtime: only the members that src/ calls.
namespace UnityEngine
{
    /// <summary>Suspends a coroutine for the given unscaled time (measured from the first poll).</summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float m_waitUntil = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; }

        public override bool keepWaiting
        {
            get
            {
                if (m_waitUntil < 0f)
                {
                    m_waitUntil = Time.realtimeSinceStartup + waitTime;
                }
                bool waiting = Time.realtimeSinceStartup < m_waitUntil;
                if (!waiting)
                {
                    m_waitUntil = -1f;
                }
                return waiting;
            }
        }
    }
}
