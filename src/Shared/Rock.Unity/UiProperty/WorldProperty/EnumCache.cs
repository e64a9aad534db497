using System;
using System.Collections.Generic;

namespace Rock.Collections
{
    /// <summary>
    /// Cached names and values (as long, sign preserved) of an enum type.
    /// </summary>
    public class EnumCache
    {
        private static readonly Dictionary<Type, EnumCache> s_cache = new Dictionary<Type, EnumCache>();

        public readonly Type EnumType;
        public readonly string[] Names;
        public readonly long[] Values;

        private EnumCache(Type enumType)
        {
            EnumType = enumType;
            Names = Enum.GetNames(enumType);
            Values = new long[Names.Length];
            bool unsigned = Enum.GetUnderlyingType(enumType) == typeof(ulong);
            for (int i = 0; i < Names.Length; i++)
            {
                var value = Enum.Parse(enumType, Names[i]);
                Values[i] = unsigned ? unchecked((long)Convert.ToUInt64(value)) : Convert.ToInt64(value);
            }
        }

        /// <summary>
        /// The cache of an enum type, created on first request.
        /// </summary>
        public static EnumCache Get(Type enumType)
        {
            if (!s_cache.TryGetValue(enumType, out var cache))
            {
                cache = new EnumCache(enumType);
                s_cache.Add(enumType, cache);
            }
            return cache;
        }
    }
}
