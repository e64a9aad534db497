/*
 * Exposes a non-public static method of UnityEngine.Object. The method is looked up by reflection
 * once and then called through a cached delegate.
 */
using System;
using System.Reflection;

namespace Internals
{
    /// <summary>
    /// Access to engine internals that have no public API.
    /// </summary>
    public static class UnityEngineUtility
    {
        /// <summary>
        /// The delegate is bound in the static initializer. If GetMethod finds nothing it returns
        /// null, and initializing this type fails on first use.
        /// </summary>
        private static readonly Func<int, bool> s_doesObjectWithInstanceIDExist =
            (Func<int, bool>)typeof(UnityEngine.Object)
                .GetMethod("DoesObjectWithInstanceIDExist", BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(int) }, null)
                .CreateDelegate(typeof(Func<int, bool>));

        public static bool DoesObjectWithInstanceIDExist(int instanceId)
        {
            return s_doesObjectWithInstanceIDExist(instanceId);
        }
    }
}
