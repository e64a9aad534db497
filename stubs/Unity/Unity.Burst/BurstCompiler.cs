// Stand-in for the Burst package's BurstCompiler: a "compiled" function pointer calls the managed delegate.
using System;

namespace Unity.Burst
{
    public static class BurstCompiler
    {
        /// <summary>
        /// Takes any delegate; Burst needs a static [BurstCompile] method.
        /// </summary>
        public static FunctionPointer<T> CompileFunctionPointer<T>(T @delegate) where T : class
        {
            return new FunctionPointer<T>(@delegate);
        }
    }
}
