// Stand-in for the Burst package's FunctionPointer<T>: holds the delegate that Invoke calls.
namespace Unity.Burst
{
    public readonly struct FunctionPointer<T> where T : class
    {
        private readonly T m_Delegate;

        internal FunctionPointer(T @delegate)
        {
            m_Delegate = @delegate;
        }

        public T Invoke => m_Delegate;
    }
}
