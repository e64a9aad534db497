/*
 * Flags for inspector buttons; Play aliases PlayMode, and names such as AlwaysDelayed are prebuilt
 * combinations of bits.
 */
using System;

[Flags]
public enum ButtonFlags
{
    None = 0,
    Editor = 1,
    PlayMode = 2,
    Play = PlayMode,
    Always = Editor | PlayMode,
    Delayed = 4,
    EditorDelayed = Editor | Delayed,
    PlayModeDelayed = PlayMode | Delayed,
    AlwaysDelayed = Always | Delayed,
    Hide = 8,
    RecordUndo = 16,
}
