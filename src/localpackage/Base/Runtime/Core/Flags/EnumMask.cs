using System;

/// <summary>
/// A bit mask based on a given enum. Allows up to 32-bits of values.
/// </summary>
public struct EnumMask<T> where T : Enum, IConvertible {
    public readonly static EnumMask<T> All = new EnumMask<T>(uint.MaxValue);

    public uint Mask;

    public EnumMask(uint mask) {
        Mask = mask;
    }

    public void Set(T value, bool set) {
        if (set) {
            Set(value);
        } else {
            Clear(value);
        }
    }

    public void Set(T value) {
        uint flag = (uint)(1 << value.ToInt32(null));
        Mask |= flag;
    }

    public void Clear(T value) {
        uint flag = (uint)(1 << value.ToInt32(null));
        Mask &= ~flag;
    }

    public bool IsSet(T value) {
        uint flag = (uint)(1 << value.ToInt32(null));
        return (Mask & flag) == flag;
    }
}
