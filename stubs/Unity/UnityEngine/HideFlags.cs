// Stand-in for the Unity engine's UnityEngine.HideFlags: only the members that src/ calls.
using System;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        HideAndDontSave = 61,
    }
}
