// Stand-in for the Unity engine's UnityEngine.Resources: only the members that src/ calls.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Assets loadable by path; a test fills the registry with Register.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

        /// <summary>Makes obj an asset loadable at path; a root GameObject leaves its scene, as a prefab asset has none.</summary>
        public static void Register(string path, Object obj)
        {
            if (obj is GameObject go && go.transform.parent == null)
            {
                go.m_scene?.m_roots.Remove(go);
                go.m_scene = null;
            }
            s_assets[path] = obj;
        }

        public static T Load<T>(string path) where T : Object
        {
            return s_assets.TryGetValue(path, out var obj) ? obj as T : null;
        }

        /// <summary>Every live object of the type, inactive and non-scene ones included.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Object.FindObjectsOfType<T>(true);
        }
    }
}
