// Stand-in for the Unity engine's UnityEngine.CustomYieldInstruction: only the members that src/ calls.
using System.Collections;

namespace UnityEngine
{
    /// <summary>A yield instruction polled once per frame until keepWaiting is false.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }
}
