// Stand-in for the Unity engine's UnityEngine.AsyncOperation: only the members that src/ calls.
namespace UnityEngine
{
    /// <summary>An engine operation; coroutines yielding it resume once it is done.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }

        internal void Complete()
        {
            isDone = true;
        }
    }
}
