/*
 * The non-generic base of bindable UI properties. Version counts changes to the bound input value
 * and OutputVersion counts values written out by the UI. Readability and writability come from
 * marker attributes on the concrete type.
 */
using System;
using UnityEngine;

public abstract class UiProperty : MonoBehaviour
{
    public readonly bool IsReadable;
    public readonly bool IsWritable;

    public abstract Type PropertyType { get; }
    public int Version { get; protected set; }
    public int OutputVersion { get; protected set; }

    public UiProperty()
    {
        // Both flags default to true; each is cleared only by its marker attribute declared
        // directly on the concrete class.
        IsReadable = !Attribute.IsDefined(GetType(), typeof(WriteOnlyUiPropertyAttribute), false);
        IsWritable = !Attribute.IsDefined(GetType(), typeof(ReadOnlyUiPropertyAttribute), false);
    }
}
