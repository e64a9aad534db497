/*
 * Describes a member that a UI binding can read or write: the base reports the owning and value
 * types and builds a typed accessor, and the property variant takes all three from a reflected
 * PropertyInfo.
 */
using System;
using System.Reflection;

public abstract class BindingTarget
{
    public abstract Type ObjectType { get; }
    public abstract Type ValueType { get; }
    
    public abstract Accessor<T, TMember> Bind<T, TMember>() where T : class;
}

public class PropertyBindingTarget : BindingTarget
{
    public readonly PropertyInfo Property;

    public override Type ObjectType => Property.ReflectedType;
    public override Type ValueType => Property.PropertyType;
    
    public PropertyBindingTarget(PropertyInfo property) {
        Property = property;
    }
    
    public override Accessor<T, TMember> Bind<T, TMember>() {
        return Property.ToAccessor<T, TMember>();
    }
}
