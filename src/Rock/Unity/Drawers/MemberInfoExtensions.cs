using System;
using System.Reflection;

/// <summary>
/// Reflection helpers for members.
/// </summary>
public static class MemberInfoExtensions
{
    /// <summary>
    /// Type of a field or property, or return type of a method.
    /// </summary>
    public static Type GetReturnType(this MemberInfo member)
    {
        switch (member)
        {
            case FieldInfo field:
                return field.FieldType;
            case PropertyInfo property:
                return property.PropertyType;
            case MethodInfo method:
                return method.ReturnType;
            default:
                throw new ArgumentException("Member has no return type: " + member, nameof(member));
        }
    }
}
