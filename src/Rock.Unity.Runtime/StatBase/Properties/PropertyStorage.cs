/*
 * Holds one property value in a separate field per kind. Each constructor first defaults every
 * field via this() and then sets only the field matching its argument.
 */
using System;
using UnityEngine;

[Serializable]
public struct PropertyStorage
{
    public int IntValue;
    public float FloatValue;
    public string StringValue;
    public UnityEngine.Object ObjectValue;

    public PropertyStorage(float value) : this()
    {
        FloatValue = value;
    }
    public PropertyStorage(int value) : this()
    {
        IntValue = value;
    }
    public PropertyStorage(string value) : this()
    {
        StringValue = value;
    }
    public PropertyStorage(UnityEngine.Object value) : this()
    {
        ObjectValue = value;
    }
}
