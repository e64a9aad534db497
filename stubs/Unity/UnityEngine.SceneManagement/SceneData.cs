// Stand-in for the Unity engine's native scene record behind UnityEngine.SceneManagement.Scene (internal).
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>A loaded scene: identity and its root GameObjects in order.</summary>
    internal sealed class SceneData
    {
        internal readonly int m_handle;
        internal readonly string m_name;
        internal readonly string m_path;
        internal readonly List<GameObject> m_roots = new List<GameObject>();

        internal SceneData(int handle, string name, string path)
        {
            m_handle = handle;
            m_name = name;
            m_path = path;
        }
    }
}
