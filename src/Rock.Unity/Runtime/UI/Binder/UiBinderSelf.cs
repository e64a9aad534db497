/*
 * Binds a property to the Unity object itself rather than to one of its members. Reading yields
 * the source cast to TObject, and writing is not supported.
 */
using System;
using System.Reflection;
using UnityEngine;

public class UiBinderSelf<TObject> : UiBinder<TObject> where TObject : UnityEngine.Object
{
    public override bool CanRead => true;
    public override bool CanWrite => false;
        
    public override Type ObjectType => typeof(TObject);

    public override void Init(MethodInfo getMethod, MethodInfo setMethod)
    {
    }

    public override void Bind(UnityEngine.Object source, UiProperty uiProperty, ref int version)
    {
        UiProperty<TObject> property = (UiProperty<TObject>) uiProperty;
        if (property.IsReadable)
        {
            property.Bind((TObject) source);
        }
    }

    public sealed override TObject GetValue(UnityEngine.Object source)
    {
        return (TObject) source;
    }

    /// <summary>
    /// Always throws NotSupportedException, which matches CanWrite being false.
    /// </summary>
    public sealed override void SetValue(UnityEngine.Object source, TObject value)
    {
        throw new NotSupportedException();
    }
}
