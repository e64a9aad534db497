// Stand-in for the Burst package's [BurstCompile]: marks code for the Burst compiler, which the managed stand-in runs as is.
using System;

namespace Unity.Burst
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method)]
    public sealed class BurstCompileAttribute : Attribute
    {
    }
}
