/*
 * Combinable rotation and flip flags; each Description attribute supplies the flag's display
 * label.
 */
using System;
using System.ComponentModel;

[Flags]
public enum RotationFlags
{
    [Description("90°")]
    Rotate90 = 1,

    [Description("180°")]
    Rotate180 = 2,

    [Description("Flip X")]
    FlipX = 4,

    [Description("Flip Y")]
    FlipY = 8,
}
