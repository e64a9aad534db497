/*
 * Bit flags for getter and setter access; GetterSetter combines both bits.
 */
using System;

[Flags]
public enum PropertyBindingFlags
{
    None = 0,
    Getter = 1,
    Setter = 2,
    GetterSetter = Getter | Setter,
}
