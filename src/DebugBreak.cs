using System.Diagnostics;

using UnityEngine;

/// <summary>
/// Immediately break into a debugger when the GameObject is enabled.
/// </summary>
public class DebugBreak : MonoBehaviour
{
    /// <summary>
    /// Break into the debugger
    /// </summary>
    void OnEnable()
    {
        // Runs on every enable, so toggling the object breaks again.
        Debugger.Break();
    }
}
