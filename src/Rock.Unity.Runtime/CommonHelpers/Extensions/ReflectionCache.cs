/*
 * Memoizes reflection lookups keyed by a type and member name. GetInfo builds a Key and returns
 * the cached Value when one exists. Otherwise it calls CreateInfo and stores the result, so
 * repeated requests for the same pair skip CreateInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rock
{
    public static partial class ReflectionCache
    {
        /// <summary>
        /// Cache key: two keys are equal when the Type references match and the member names are
        /// ordinal-equal.
        /// </summary>
        public struct Key : IEquatable<Key>
        {
            public Type Type;
            public string MemberName;
            
            public override bool Equals(object obj)
            {
                // A boxed Key unboxes into the typed comparison; null or any other object is never
                // equal.
                if(obj is Key)
                {
                    var key = (Key)obj;
                    return Equals(key);
                }
                return false;
            }

            public bool Equals(Key other)
            {
                return Type == other.Type && MemberName == other.MemberName;
            }

            public override int GetHashCode()
            {
                // Mixes both hashes with a multiply-and-add scheme; Type and MemberName must both
                // be non-null here, or hashing the key throws.
                return (unchecked(-1649075843 * -1521134295) + Type.GetHashCode()) * -1521134295 + MemberName.GetHashCode();
            }
        }

        public struct Value
        {
            public System.Reflection.MemberInfo Member;
            public int RuntimeOffset;
        }

        private static Dictionary<Key, Value> m_cache = new Dictionary<Key, Value>();

        public static Value GetInfo(Type type, string member)
        {
            var key = new Key()
            {
                Type = type,
                MemberName = member
            };

            Value value;
            if(!m_cache.TryGetValue(key, out value))
            {
                value = CreateInfo(key);
                m_cache[key] = value;
            }

            return value;
        }

        private static HashSet<Type> m_allFieldsLoaded = new HashSet<Type>();
    }
}
