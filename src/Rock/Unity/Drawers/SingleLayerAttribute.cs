/*
 * Empty PropertyAttribute that tags a serialized field and carries no settings.
 */
using System;

namespace Rock.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SingleLayerAttribute : UnityEngine.PropertyAttribute
    {
    }
}
