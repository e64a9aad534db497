/*
 * Bit flags for editor, development and release builds, which can be combined in one value.
 */
using System;

[Flags]
public enum BuildType
{
    None = 0,
    Editor = 1,
    Development = 2,
    Release = 8,
}
