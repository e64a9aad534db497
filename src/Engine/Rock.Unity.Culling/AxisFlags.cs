/*
 * Bit flags naming each signed axis direction, so several directions can combine into one value.
 */
using System;

[Flags]
public enum AxisFlags
{
    None = 0,
    PositiveX = 1,
    NegativeX = 2,
    PositiveY = 4,
    NegativeY = 8,
    PositiveZ = 16,
    NegativeZ = 32,
}
