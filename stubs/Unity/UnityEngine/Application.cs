// Stand-in for the Unity engine's UnityEngine.Application: only the members that src/ calls.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Application state; Host.Reset sets the play state and the data folders.</summary>
    public static class Application
    {
        private static readonly Dictionary<LogType, StackTraceLogType> s_stackTraceLogTypes = new Dictionary<LogType, StackTraceLogType>();

        /// <summary>True at runtime; settable by the host (tests).</summary>
        public static bool isPlaying { get; set; } = true;

        /// <summary>False in a player; settable by the host (tests).</summary>
        public static bool isEditor { get; set; }

        public static string dataPath { get; internal set; }

        public static string persistentDataPath { get; internal set; }

        public static string streamingAssetsPath { get; internal set; }

        public static StackTraceLogType GetStackTraceLogType(LogType logType)
        {
            return s_stackTraceLogTypes.TryGetValue(logType, out StackTraceLogType type) ? type : StackTraceLogType.ScriptOnly;
        }

        public static void SetStackTraceLogType(LogType logType, StackTraceLogType stackTraceType)
        {
            s_stackTraceLogTypes[logType] = stackTraceType;
        }

        internal static void ResetStackTraceLogTypes()
        {
            s_stackTraceLogTypes.Clear();
        }
    }
}
