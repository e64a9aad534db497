// Stand-in for the Burst package's [NoAlias]: a hint that a pointer does not alias another.
using System;

namespace Unity.Burst
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class NoAliasAttribute : Attribute
    {
    }
}
