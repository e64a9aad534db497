// Stand-in for the Unity engine's UnityEngine.SceneManagement.Scene: only the members that src/ calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>A handle to a scene; invalid once the scene is unloaded (or for objects in no scene).</summary>
    public struct Scene : IEquatable<Scene>
    {
        private readonly int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        internal SceneData Data => SceneManager.FindScene(m_Handle);

        public string name => Data?.m_name;

        public bool isLoaded => Data != null;

        public int rootCount => Data != null ? Data.m_roots.Count : 0;

        public bool IsValid()
        {
            return Data != null;
        }

        public GameObject[] GetRootGameObjects()
        {
            return Data != null ? Data.m_roots.ToArray() : new GameObject[0];
        }

        /// <summary>Clears the list, then fills it with the root objects.</summary>
        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            if (Data != null)
            {
                rootGameObjects.AddRange(Data.m_roots);
            }
        }

        public bool Equals(Scene other)
        {
            return m_Handle == other.m_Handle;
        }

        public override bool Equals(object other)
        {
            return other is Scene scene && Equals(scene);
        }

        public override int GetHashCode()
        {
            return m_Handle;
        }

        public static bool operator ==(Scene lhs, Scene rhs)
        {
            return lhs.m_Handle == rhs.m_Handle;
        }

        public static bool operator !=(Scene lhs, Scene rhs)
        {
            return lhs.m_Handle != rhs.m_Handle;
        }
    }
}
