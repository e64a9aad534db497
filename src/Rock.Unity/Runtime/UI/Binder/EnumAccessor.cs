/*
 * Gives binding code one non-generic way to read and write an enum member of a Unity object as a
 * long. Get uses reflection to build a closed Impl for the actual enum type. Impl then stores the
 * getter and setter as typed delegates through ToDelegate.
 */
using System;
using System.Reflection;

/// <summary>
/// Reads and writes an enum member of <typeparamref name="TObject"/> as a long (sign preserved, as EnumCache.Values).
/// </summary>
public abstract class EnumAccessor<TObject> where TObject : UnityEngine.Object
{
    public abstract bool CanRead { get; }
    public abstract bool CanWrite { get; }
    public abstract Type EnumType { get; }

    public abstract long GetValue(TObject source);
    public abstract void SetValue(TObject source, long value);

    /// <summary>
    /// Accessor over a no-arg getter returning an enum and/or a void setter taking it; either may be null.
    /// </summary>
    public static EnumAccessor<TObject> Get(MethodInfo getter, MethodInfo setter)
    {
        // With no getter, the setter's first parameter gives the enum type, so at least one of the
        // two must be passed.
        Type enumType = getter != null ? getter.ReturnType : setter.GetParameterType(0);
        // Impl is nested in a generic class, so it needs both TObject and the enum type.
        var accessor = (EnumAccessor<TObject>) Activator.CreateInstance(typeof(Impl<>).MakeGenericType(typeof(TObject), enumType));
        accessor.Init(getter, setter);
        return accessor;
    }

    protected abstract void Init(MethodInfo getter, MethodInfo setter);

    private class Impl<TEnum> : EnumAccessor<TObject> where TEnum : struct, Enum
    {
        /// <summary>
        /// A ulong-backed enum would overflow Convert.ToInt64 above long.MaxValue. Such values are
        /// read as ulong and reinterpreted instead, so ulong.MaxValue comes back as -1.
        /// </summary>
        private static readonly bool m_unsigned = Enum.GetUnderlyingType(typeof(TEnum)) == typeof(ulong);

        private Func<TObject, TEnum> m_getter;
        private Action<TObject, TEnum> m_setter;

        public override bool CanRead => m_getter != null;
        public override bool CanWrite => m_setter != null;
        public override Type EnumType => typeof(TEnum);

        protected override void Init(MethodInfo getter, MethodInfo setter)
        {
            m_getter = getter != null ? getter.ToDelegate<Func<TObject, TEnum>>() : null;
            m_setter = setter != null ? setter.ToDelegate<Action<TObject, TEnum>>() : null;
        }

        public override long GetValue(TObject source)
        {
            TEnum value = m_getter(source);
            return m_unsigned ? unchecked((long) Convert.ToUInt64(value)) : Convert.ToInt64(value);
        }

        public override void SetValue(TObject source, long value)
        {
            m_setter(source, (TEnum) Enum.ToObject(typeof(TEnum), value));
        }
    }
}
