// Stand-in for the Unity job system's JobHandle: a scheduled job that runs when completed; default is a completed handle.
using System;

namespace Unity.Jobs
{
    public struct JobHandle
    {
        private Pending m_Pending;

        internal JobHandle(Action run)
        {
            m_Pending = new Pending { Run = run };
        }

        public bool IsCompleted => m_Pending == null || m_Pending.Run == null;

        /// <summary>Runs the job now if it has not run yet (any copy of the handle sees it done).</summary>
        public void Complete()
        {
            Action run = m_Pending?.Run;
            if (run != null)
            {
                m_Pending.Run = null;
                run();
            }
        }

        private sealed class Pending
        {
            public Action Run;
        }
    }
}
