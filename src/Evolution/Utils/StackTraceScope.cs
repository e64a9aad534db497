/*
 * Temporarily sets Unity's stack trace mode for one log type and restores the previous mode on
 * Dispose, which makes it suitable for a using block. Nested scopes unwind correctly when they are
 * disposed in reverse order.
 */
using UnityEngine;
public struct StackTraceScope : System.IDisposable
{
    public readonly LogType LogType;
    public readonly StackTraceLogType OriginalStackTraceType;
    public StackTraceScope(LogType logType, StackTraceLogType stackTraceType)
    {
        LogType = logType;
        OriginalStackTraceType = Application.GetStackTraceLogType(logType);
        Application.SetStackTraceLogType(logType, stackTraceType);
    }
    public void Dispose()
    {
        Application.SetStackTraceLogType(LogType, OriginalStackTraceType);
    }
}
