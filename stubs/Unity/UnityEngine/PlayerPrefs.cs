// Stand-in for the Unity engine's UnityEngine.PlayerPrefs: string preferences held in memory for the process.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Player preferences by key, kept in memory.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> s_strings = new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue)
        {
            return s_strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        /// <summary>
        /// Unity also saves preferences to disk; here nothing outlives the process.
        /// </summary>
        public static void SetString(string key, string value)
        {
            s_strings[key] = value;
        }
    }
}
