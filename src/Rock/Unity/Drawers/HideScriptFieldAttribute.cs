/*
 * Class-only attribute with no data; its presence alone is what counts.
 */
using System;
using System.Runtime.CompilerServices;

namespace Rock.Unity
{
    [AttributeUsage(AttributeTargets.Class)]
    public class HideScriptFieldAttribute : Attribute
    {
        public HideScriptFieldAttribute()
        {
        }
    }
}
