// Stand-in for the Unity.Collections package's [ReadOnly]: marks a job field that the job only reads.
using System;

namespace Unity.Collections
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class ReadOnlyAttribute : Attribute
    {
    }
}
