// Stand-in for the Unity engine's UnityEngine.WaitForSeconds: only the members that src/ calls.
namespace UnityEngine
{
    /// <summary>Suspends a coroutine for the given scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }
}
