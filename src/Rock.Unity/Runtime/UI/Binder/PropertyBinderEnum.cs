/*
 * Decides whether a Unity object's getter and setter can drive an EnumValue property, then builds
 * a binder for them. CanBind reports Getter and/or Setter flags. CreateBinder closes the nested
 * Binder over the methods' declaring type and passes both methods to Init, which fetches an
 * EnumAccessor. Each Bind pushes a changed output value into the object first, then reads the
 * object's current enum back as a long plus its enum type.
 */
using System;
using System.Reflection;
using UnityEngine;

public class PropertyBinderEnumAttribute : PropertyBinderAttribute
{
    public override PropertyBindingFlags CanBind(Type propertyRuntimeType, Type propertyType, MethodInfo getter, MethodInfo setter)
    {
        PropertyBindingFlags result = PropertyBindingFlags.None;
        if (propertyType != typeof(EnumValue))
        {
            return result;
        }

        // A getter qualifies only if it returns an enum, takes no arguments and is declared on a
        // UnityEngine.Object type.
        if (getter != null && getter.ReturnType.IsEnum && getter.GetParameters().Length == 0 && getter.DeclaringType.Is<UnityEngine.Object>())
        {
            result |= PropertyBindingFlags.Getter;
        }

        if (setter != null && setter.ReturnType == typeof(void) && setter.DeclaringType.Is<UnityEngine.Object>())
        {
            // When both methods are accepted they must share a declaring type, since one binder is
            // closed over a single TObject.
            if (result == PropertyBindingFlags.None || getter.DeclaringType == setter.DeclaringType)
            {
                ParameterInfo[] parameters = setter.GetParameters();
                if (parameters.Length == 1)
                {
                    // With an accepted getter, the setter parameter must be exactly the getter's
                    // enum type; a setter alone accepts any enum parameter.
                    if (result == PropertyBindingFlags.Getter ? parameters[0].ParameterType == getter.ReturnType : parameters[0].ParameterType.IsEnum)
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
        UiBinder binder = (UiBinder)Activator.CreateInstance(typeof(Binder<>).MakeGenericType((getter ?? setter).DeclaringType));
        binder.Init(getter, setter);
        return binder;
    }

    /// <summary>
    /// Goes through an EnumAccessor that exposes the enum as a long, so the binder is typed only on
    /// the object.
    /// </summary>
    private class Binder<TObject> : UiBinder<long> where TObject : UnityEngine.Object
    {
        private EnumAccessor<TObject> m_accessor;
        
        public override bool CanRead => m_accessor.CanRead;
        public override bool CanWrite => m_accessor.CanWrite;

        public override Type ObjectType => typeof(TObject);

        /// <summary>
        /// The caller holds version by reference. An OutputVersion of 5 against a stored 4 applies
        /// the value once and stores 5, so later calls skip the write until the output changes
        /// again.
        /// </summary>
        public override void Bind(UnityEngine.Object source, UiProperty uiProperty, ref int version)
        {
            var property = (UiProperty<EnumValue>) uiProperty;
            if (property.IsWritable && m_accessor.CanWrite)
            {
                if (property.OutputVersion != version)
                {
                    version = property.OutputVersion;
                    m_accessor.SetValue((TObject) source, property.OutputValue.Value);
                }
            }

            if (property.IsReadable && m_accessor.CanRead)
            {
                EnumValue value;
                value.EnumType = m_accessor.EnumType;
                value.Value = m_accessor.GetValue((TObject) source);
                property.Bind(value);
            }
        }

        public override void Init(MethodInfo getMethod, MethodInfo setMethod)
        {
            m_accessor = EnumAccessor<TObject>.Get(getMethod, setMethod);
        }

        public override long GetValue(UnityEngine.Object source)
        {
            return m_accessor.GetValue((TObject) source);
        }

        public override void SetValue(UnityEngine.Object source, long value)
        {
            m_accessor.SetValue((TObject) source, value);
        }
    }
}
