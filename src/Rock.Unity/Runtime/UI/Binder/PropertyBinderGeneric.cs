/*
 * Fallback binder factory that binds a property of any non-void type to a Unity object's getter
 * and setter of compatible types. CreateBinder builds UiBinder<TObject, TValue> from the declaring
 * type and the property type, then initialises it with both methods.
 */
using System;
using System.Reflection;
using UnityEngine;

public class PropertyBinderGenericAttribute : PropertyBinderAttribute
{
    public static readonly PropertyBinderGenericAttribute Instance = new PropertyBinderGenericAttribute();
    
    public override PropertyBindingFlags CanBind(Type propertyRuntimeType, Type propertyType, MethodInfo getter, MethodInfo setter)
    {
        PropertyBindingFlags result = PropertyBindingFlags.None;
        if (propertyType == typeof(void))
        {
            return result;
        }
        
        if (getter != null && getter.GetParameters().Length == 0 && getter.DeclaringType.Is<UnityEngine.Object>())
        {
            // The getter's result flows into the property, so the property type is the receiving
            // location.
            if (CanWrite(propertyType, getter.ReturnType))
            {
                result |= PropertyBindingFlags.Getter;
            }
        }

        if (setter != null && setter.ReturnType == typeof(void) && setter.DeclaringType.Is<UnityEngine.Object>())
        {
            if (result == PropertyBindingFlags.None || getter.DeclaringType == setter.DeclaringType)
            {
                ParameterInfo[] parameters = setter.GetParameters();
                if (parameters.Length == 1)
                {
                    // Here the direction reverses: the property value is passed into the setter's
                    // parameter.
                    if (CanWrite(parameters[0].ParameterType, propertyType))
                    {
                        result |= PropertyBindingFlags.Setter;
                    }
                }
            }
        }
        
        return result;
    }

    public override UiBinder CreateBinder(Type propertyRuntimeType, Type propertyType, MethodInfo getter, MethodInfo setter)
    {
        UiBinder binder = (UiBinder) Activator.CreateInstance(typeof(UiBinder<,>).MakeGenericType((getter ?? setter).DeclaringType, propertyType));
        binder.Init(getter, setter);
        return binder;
    }

    /// <summary>
    /// Value types must match exactly, so an int getter cannot feed a long property. For reference
    /// types the object type is checked against the location type with Is.
    /// </summary>
    private static bool CanWrite(Type locationType, Type objectType)
    {
        if (locationType.IsValueType || objectType.IsValueType)
        {
            return locationType == objectType;
        }

        return objectType.Is(locationType);
    }
}
