/*
 * Binds TextWriterUiProperty properties either to an object method that writes into a
 * StringBuilder or to a string getter. A setter taking a StringBuilder wins over a string getter,
 * both in CanBind and in CreateBinder. CreateBinder picks StringBuilderWriterBinder or
 * BinderString to match and closes it over the declaring type.
 */
using System;
using System.Reflection;
using System.Text;

public class PropertyBinderTextWriterAttribute : PropertyBinderAttribute
{
    /// <summary>
    /// Returns Setter, Getter or None, never both flags together.
    /// </summary>
    public override PropertyBindingFlags CanBind(Type propertyRuntimeType, Type propertyType, MethodInfo getter, MethodInfo setter)
    {
        if (propertyRuntimeType.Is<TextWriterUiProperty>())
        {
            if (setter != null && setter.GetParameterTypes()[0] == typeof(StringBuilder))
            {
                return PropertyBindingFlags.Setter;
            }

            if (getter != null && getter.ReturnType == typeof(string))
            {
                return PropertyBindingFlags.Getter;
            }
        }

        return PropertyBindingFlags.None;
    }

    public override UiBinder CreateBinder(Type propertyRuntimeType, Type propertyType, MethodInfo getter, MethodInfo setter)
    {
        Type binderType = typeof(StringBuilderWriterBinder<>);
        // Mirrors CanBind: without a StringBuilder setter, the string getter path is used.
        if (setter == null || setter.GetParameterTypes()[0] != typeof(StringBuilder))
        {
            binderType = typeof(BinderString<>);
        }

        UiBinder binder = (UiBinder) Activator.CreateInstance(binderType.MakeGenericType((getter ?? setter).DeclaringType));
        binder.Init(getter, setter);
        return binder;
    }
                
    private class StringBuilderWriterBinder<TObject> : UiBinder
        where TObject : UnityEngine.Object
    {
        /// <summary>
        /// Wraps the object's method that receives a StringBuilder to fill. That counts as writing,
        /// so CanRead is false.
        /// </summary>
        private Action<TObject, StringBuilder> m_setter;

        public override bool CanRead => false;
        public override bool CanWrite => m_setter != null;

        public override Type ObjectType => typeof(TObject);

        public override void Init(MethodInfo getMethod, MethodInfo setMethod)
        {
            m_setter = setMethod != null ? setMethod.ToDelegate<Action<TObject, StringBuilder>>() : null;
        }

        /// <summary>
        /// Reuses the property's own StringBuilder: it clears it, lets the object's method append
        /// text, then binds that same builder. There is no version check, so the text is rebuilt on
        /// every call.
        /// </summary>
        public override void Bind(UnityEngine.Object source, UiProperty uiProperty, ref int version)
        {
            TextWriterUiProperty property = (TextWriterUiProperty) uiProperty;
            if (m_setter != null)
            {
                StringBuilder value = property.OutputValue.Clear();
                m_setter.Invoke((TObject) source, value);
                ((UiProperty<StringBuilder>) property).Bind(value);
            }
        }
    }
    
    private class BinderString<TObject> : UiBinder
        where TObject : UnityEngine.Object
    {
        private Func<TObject, string> m_getter;
        
        public override bool CanRead => m_getter != null;
        public override bool CanWrite => false;

        public override Type ObjectType => typeof(TObject);

        public override void Init(MethodInfo getMethod, MethodInfo setMethod)
        {
            m_getter = getMethod != null ? getMethod.ToDelegate<Func<TObject, string>>() : null;
        }

        public override void Bind(UnityEngine.Object source, UiProperty uiProperty, ref int version)
        {
            TextWriterUiProperty property = (TextWriterUiProperty) uiProperty;
            if (property.IsReadable && m_getter != null)
            {
                // A null string from the getter is bound as empty text.
                property.Bind(m_getter.Invoke((TObject) source) ?? string.Empty);
            }
        }
    }
}
