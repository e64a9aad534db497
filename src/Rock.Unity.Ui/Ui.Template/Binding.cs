/*
 * Serializable link from a property name to a UiProperty; Binder and OutputVersion are
 * runtime-only and are not serialized.
 */
using System;

[Serializable]
public struct Binding
{
    public string PropertyName;

    public UiProperty UiProperty;

    [NonSerialized]
    public UiBinder Binder;

    [NonSerialized]
    public int OutputVersion;
}
