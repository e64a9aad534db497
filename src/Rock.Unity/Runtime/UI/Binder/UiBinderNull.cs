/*
 * A binder with no object type that neither reads nor writes and whose Bind does nothing. Instance
 * is a shared copy for properties with nothing to bind.
 */
using System;
using System.Reflection;
using UnityEngine;

public class UiBinderNull : UiBinder
{
    public static readonly UiBinderNull Instance = new UiBinderNull();
    
    public override bool CanRead => false;
    public override bool CanWrite => false;
    public override Type ObjectType => null;

    public override void Init(MethodInfo getMethod, MethodInfo setMethod)
    {
    }

    public override void Bind(UnityEngine.Object source, UiProperty uiProperty, ref int version)
    {
    }
}
