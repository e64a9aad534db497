/*
 * Binds NumericValue properties to Unity object getters and setters whose type is one of ten
 * built-in numeric types. CanBind checks the types and how the two methods pair. CreateBinder
 * takes the concrete numeric type from the getter's return type or the setter's first parameter
 * and builds a Binder typed on both object and value. That binder turns the methods into typed
 * delegates in Init, so Bind calls them without reflection and converts through NumericValue in
 * both directions.
 */
using System;
using System.Reflection;
using UnityEngine;

public class PropertyBinderNumericAttribute : PropertyBinderAttribute
{
    /// <summary>
    /// decimal, char and bool are absent, so members of those types are never bound here.
    /// </summary>
    private static readonly Type[] m_supportedTypes = {typeof(sbyte), typeof(byte), typeof(short), typeof(ushort), typeof(int), typeof(uint), typeof(long), typeof(ulong), typeof(float), typeof(double) };

    public override PropertyBindingFlags CanBind(Type propertyRuntimeType, Type propertyType, MethodInfo getter, MethodInfo setter)
    {
        PropertyBindingFlags result = PropertyBindingFlags.None;
        if (propertyType != typeof(NumericValue))
        {
            return result;
        }

        if (getter != null && IsSupported(getter.ReturnType) && getter.GetParameters().Length == 0 && getter.DeclaringType.Is<UnityEngine.Object>())
        {
            result |= PropertyBindingFlags.Getter;
        }

        if (setter != null && setter.ReturnType == typeof(void) && setter.DeclaringType.Is<UnityEngine.Object>())
        {
            if (result == PropertyBindingFlags.None || getter.DeclaringType == setter.DeclaringType)
            {
                ParameterInfo[] parameters = setter.GetParameters();
                if (parameters.Length == 1)
                {
                    // An accepted getter pins the setter's parameter to its exact return type. For
                    // example, a float getter with a double setter yields only the Getter flag.
                    if (result == PropertyBindingFlags.Getter ? parameters[0].ParameterType == getter.ReturnType : IsSupported(parameters[0].ParameterType))
                    {
                        result |= PropertyBindingFlags.Setter;
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// A linear scan using exact type equality, so enums and nullable numerics are rejected.
    /// </summary>
    public static bool IsSupported(Type memberType)
    {
        foreach (Type c in m_supportedTypes)
        {
            if (c == memberType)
                return true;
        }

        return false;
    }

    #pragma warning disable 0649
    protected static readonly UiBinder<UnityEngine.Object, sbyte> _sbyte;
    protected static readonly UiBinder<UnityEngine.Object, byte> _byte;
    protected static readonly UiBinder<UnityEngine.Object, short> _short;
    protected static readonly UiBinder<UnityEngine.Object, ushort> _ushort;
    protected static readonly UiBinder<UnityEngine.Object, int> _int;
    protected static readonly UiBinder<UnityEngine.Object, uint> _uint;
    protected static readonly UiBinder<UnityEngine.Object, long> _long;
    protected static readonly UiBinder<UnityEngine.Object, ulong> _ulong;
    protected static readonly UiBinder<UnityEngine.Object, float> _float;
    protected static readonly UiBinder<UnityEngine.Object, double> _double;
    #pragma warning restore 0649

    public override UiBinder CreateBinder(Type propertyRuntimeType, Type propertyType, MethodInfo getter, MethodInfo setter)
    {
        // The getter wins when both methods exist. CanBind already required the setter's parameter
        // to equal the getter's return type, so either choice gives the same type.
        Type valueType = getter != null ? getter.ReturnType : setter.GetParameterType(0);
        UiBinder binder = (UiBinder) Activator.CreateInstance(typeof(Binder<, >).MakeGenericType((getter ?? setter).DeclaringType, valueType));
        binder.Init(getter, setter);
        return binder;
    }

    private class Binder<TObject, TValue> : UiBinder
        where TObject : UnityEngine.Object
        where TValue : unmanaged, IConvertible
    {
        private Func<TObject, TValue> m_getter;
        private Action<TObject, TValue> m_setter;

        public override bool CanRead => m_getter != null;
        public override bool CanWrite => m_setter != null;

        public override Type ObjectType => typeof(TObject);

        /// <summary>
        /// Applies the output value only when its version differs from the caller's stored version,
        /// converting it with GetValue&lt;TValue&gt;. It then reads the current value back whenever
        /// the property is readable.
        /// </summary>
        public override void Bind(UnityEngine.Object source, UiProperty uiProperty, ref int version)
        {
            UiProperty<NumericValue> property = (UiProperty<NumericValue>) uiProperty;
            if (property.IsWritable && m_setter != null)
            {
                if (property.OutputVersion != version)
                {
                    version = property.OutputVersion;
                    m_setter.Invoke((TObject) source, property.OutputValue.GetValue<TValue>());
                }
            }

            if (property.IsReadable && m_getter != null)
            {
                property.Bind(NumericValueExtensions.Create(m_getter.Invoke((TObject) source)));
            }
        }

        /// <summary>
        /// The delegate signatures take the object as their first argument, so one binder serves
        /// every TObject instance.
        /// </summary>
        public override void Init(MethodInfo getMethod, MethodInfo setMethod)
        {
            m_getter = getMethod != null ? getMethod.ToDelegate<Func<TObject, TValue>>() : null;
            m_setter = setMethod != null ? setMethod.ToDelegate<Action<TObject, TValue>>() : null;
        }
    }
}
