/*
 * Builds a cache entry: the first member of the type with the key's name, of any visibility, plus
 * its byte offset when it is an instance field.
 */
using System.Reflection;
using Unity.Collections.LowLevel.Unsafe;

namespace Rock
{
    public static partial class ReflectionCache
    {
        private const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

        private static Value CreateInfo(Key key)
        {
            var members = key.Type.GetMember(key.MemberName, MemberFlags);
            var member = members.Length > 0 ? members[0] : null;
            // RuntimeOffset is -1 for static fields, for members that are not fields and when no
            // member is found.
            return new Value()
            {
                Member = member,
                RuntimeOffset = member is FieldInfo field && !field.IsStatic ? UnsafeUtility.GetFieldOffset(field) : -1
            };
        }
    }
}
