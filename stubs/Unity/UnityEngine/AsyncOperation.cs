// Stand-in for the Unity engine's UnityEngine.AsyncOperation: only the members that src/ calls.
using System;

namespace UnityEngine
{
    /// <summary>An engine operation; coroutines yielding it resume once it is done.</summary>
    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> m_completed;

        public bool isDone { get; private set; }

        /// <summary>Raised when done; a handler added after completion is called at once, as in Unity.</summary>
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone)
                {
                    value(this);
                }
                else
                {
                    m_completed += value;
                }
            }
            remove { m_completed -= value; }
        }

        internal void Complete()
        {
            if (!isDone)
            {
                isDone = true;
                Action<AsyncOperation> handlers = m_completed;
                m_completed = null;
                handlers?.Invoke(this);
            }
        }
    }
}
