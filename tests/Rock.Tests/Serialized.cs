/*
 * Write a field by name through reflection and return the target, so calls can chain.
 */
using System.Reflection;

namespace Rock.Tests
{
    /// <summary>Sets a serialized field, as a scene file would.</summary>
    public static class Serialized
    {
        public static T Set<T>(this T target, string field, object value)
        {
            var type = target.GetType();
            FieldInfo info = null;
            // GetField does not return private fields declared on a base class, so the loop walks
            // up the base types; an unknown name leaves info null.
            while (info == null && type != null)
            {
                info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                type = type.BaseType;
            }
            info.SetValue(target, value);
            return target;
        }
    }
}
