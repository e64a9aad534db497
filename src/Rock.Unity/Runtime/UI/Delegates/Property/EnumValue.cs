/*
 * Carries an enum as a long plus its Type, so different enum types share one property type.
 * Equality requires both to match.
 */
using System;

[PropertyBinderEnum]
public abstract class EnumUiProperty : UiProperty<EnumValue>
{
    protected sealed override bool Equals(ref EnumValue value, ref EnumValue otherValue)
    {
        return value.EnumType == otherValue.EnumType && value.Value == otherValue.Value;
    }
}

public struct EnumValue
{
    public long Value;
    public Type EnumType;

    public override string ToString()
    {
        return EnumType != null ? Enum.GetName(EnumType, Enum.ToObject(EnumType, Value)) : "null";
    }
}
