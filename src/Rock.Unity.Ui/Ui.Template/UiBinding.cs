/*
 * Serializable struct in which only PropertyName persists; Binder and OutputVersion are skipped by
 * serialization.
 */
using System;

[Serializable]
public struct UiBinding
{
    public string PropertyName;

    [NonSerialized]
    public UiBinder Binder;

    [NonSerialized]
    public int OutputVersion;
}
