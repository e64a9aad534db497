// Stand-in for the Unity.Collections package's [WriteOnly]: marks a job field that the job only writes.
using System;

namespace Unity.Collections
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class WriteOnlyAttribute : Attribute
    {
    }
}
