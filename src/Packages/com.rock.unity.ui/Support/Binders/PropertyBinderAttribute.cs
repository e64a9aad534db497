/*
 * Base attribute for classes that report, from a property's types and accessor methods, which
 * binding directions work, and build the matching UiBinder.
 */
using System;
using System.Reflection;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
public abstract class PropertyBinderAttribute : Attribute
{
    public abstract PropertyBindingFlags CanBind(Type propertyRuntimeType, Type propertyType, MethodInfo getter, MethodInfo setter);

    public abstract UiBinder CreateBinder(Type propertyRuntimeType, Type propertyType, MethodInfo getter, MethodInfo setter);
}
