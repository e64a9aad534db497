/*
 * Lets a parameterless void method on a UnityEngine.Object type be bound as a write-only UI
 * action. CanBind accepts such methods only when the property type is void. CreateBinder closes
 * Binder<> over the method's declaring type by reflection, and Bind runs the method once for every
 * version step it catches up.
 */
using System;
using System.Reflection;
using UnityEngine;

public class PropertyBinderActionAttribute : PropertyBinderAttribute
{
    public override PropertyBindingFlags CanBind(Type propertyRuntimeType, Type propertyType, MethodInfo getter, MethodInfo setter)
    {
        if (propertyType == typeof(void) && setter != null && setter.ReturnType == typeof(void) && setter.GetParameters().Length == 0 && setter.DeclaringType.Is<UnityEngine.Object>())
        {
            return PropertyBindingFlags.Setter;
        }
        return PropertyBindingFlags.None;
    }

    public override UiBinder CreateBinder(Type propertyRuntimeType, Type propertyType, MethodInfo getter, MethodInfo setter)
    {
        // setter must be non-null here; MakeGenericType throws when its declaring type does not
        // derive from UnityEngine.Object.
        var binder = (UiBinder)Activator.CreateInstance(typeof(Binder<>).MakeGenericType(setter.DeclaringType));
        binder.Init(getter, setter);
        return binder;
    }

    private class Binder<TObject> : UiBinder where TObject : UnityEngine.Object
    {
        private Action<TObject> m_setAction;
        public override bool CanRead
        {
            get
            {
                return false;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return m_setAction != null;
            }
        }

        public override Type ObjectType
        {
            get
            {
                return typeof(TObject);
            }
        }

        public override void Init(MethodInfo getMethod, MethodInfo setMethod)
        {
            m_setAction = setMethod != null ? setMethod.ToDelegate<Action<TObject>>() : null;
        }

        /// <summary>
        /// Runs the action once per version step it moves forward; e.g. version 3 and OutputVersion
        /// 5 run it twice and leave version at 5.
        /// </summary>
        public override void Bind(UnityEngine.Object source, UiProperty uiProperty, ref int version)
        {
            if (uiProperty.IsWritable && m_setAction != null)
            {
                while (uiProperty.OutputVersion != version)
                {
                    version++;
                    m_setAction((TObject)source);
                }
            }
        }
    }
}
