// Stand-in for the Unity engine's UnityEngine.Resources: only the members that src/ calls.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Assets loadable by path; a test fills the registry with Register.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

        /// <summary>Makes obj loadable at path (what a Resources folder does in the engine).</summary>
        public static void Register(string path, Object obj)
        {
            s_assets[path] = obj;
        }

        public static T Load<T>(string path) where T : Object
        {
            return s_assets.TryGetValue(path, out var obj) ? obj as T : null;
        }
    }
}
