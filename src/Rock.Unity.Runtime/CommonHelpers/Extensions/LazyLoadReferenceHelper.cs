/*
 * Reads the instance id from a boxed LazyLoadReference<T> of any T, with T unknown at compile
 * time. The first time a closed generic type is seen, its instanceID getter is found by
 * reflection, turned into a delegate by ToGetterBoxed and cached by type. Later calls reuse that
 * delegate. Any other value returns false with the id set to 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rock
{
    public static class LazyLoadReferenceHelper
    {
        static readonly Dictionary<Type, Func<object, int>> m_getters = new Dictionary<Type, Func<object, int>>(4);

        public static bool TryGetInstanceId(object boxedLazyLoadReference, out int instanceId)
        {
            var type = boxedLazyLoadReference.GetType();
            if (type.IsValueType && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(LazyLoadReference<>))
            {
                if (!m_getters.TryGetValue(type, out var getter))
                {
                    // On the first use of this closed type, reflect the public instance property
                    // instanceID; every later call with the same T skips reflection and uses the
                    // cached delegate.
                    getter = type.GetProperty("instanceID", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetGetMethod().ToGetterBoxed<object, int>();
                    m_getters.Add(type, getter);
                    instanceId = getter(boxedLazyLoadReference);
                }
                else
                {
                    instanceId = getter(boxedLazyLoadReference);
                }
                return true;
            }
            instanceId = 0;
            return false;
        }
    }
}
