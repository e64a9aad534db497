// Stand-in for the Unity engine's UnityEngine.Object: only the members that src/ calls.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of every engine object: instance id, name, destruction and fake-null.</summary>
    public class Object
    {
        private static int s_nextInstanceId = -2;
        internal static readonly Dictionary<int, Object> s_live = new Dictionary<int, Object>();

        private readonly int m_instanceId;
        private string m_name = "";
        private HideFlags m_hideFlags;
        internal bool m_destroyed;

        public Object()
        {
            m_instanceId = s_nextInstanceId;
            s_nextInstanceId -= 2;
            s_live.Add(m_instanceId, this);
        }

        public string name
        {
            get { return this is Component component ? component.gameObject.name : m_name; }
            set
            {
                if (this is Component component)
                {
                    component.gameObject.name = value;
                }
                else
                {
                    m_name = value;
                }
            }
        }

        public HideFlags hideFlags
        {
            get { return m_hideFlags; }
            set { m_hideFlags = value; }
        }

        public int GetInstanceID()
        {
            return m_instanceId;
        }

        private static bool DoesObjectWithInstanceIDExist(int instanceID)
        {
            return s_live.ContainsKey(instanceID);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.m_destroyed;
            bool yNull = ReferenceEquals(y, null) || y.m_destroyed;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.m_destroyed;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, true, position, rotation);
        }

        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                ScriptRunner.QueueDestroy(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj)
            {
                ScriptRunner.DestroyNow(obj);
            }
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            // allowDestroyingAssets is ignored here; Unity refuses to destroy assets unless it is
            // true.
            DestroyImmediate(obj);
        }

        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object
        {
            // sortMode is ignored here: ids fall by 2 per object (-2, -4, -6...), so sorting them
            // in descending order always gives creation order, while Unity leaves the order
            // unsorted for FindObjectsSortMode.None.
            return FindObjectsOfType<T>(false);
        }

        /// <summary>Live objects of the type, in creation order; inactive GameObjects/components only when asked.</summary>
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object obj in s_live.Values)
            {
                if (!(obj is T found))
                {
                    continue;
                }
                GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
                if (go != null && !includeInactive && !go.activeInHierarchy)
                {
                    continue;
                }
                result.Add(found);
            }
            result.Sort((a, b) => b.m_instanceId.CompareTo(a.m_instanceId));
            return result.ToArray();
        }

        /// <summary>Marks the object destroyed and removes it from the live registry (no callbacks).</summary>
        internal void MarkDestroyed()
        {
            m_destroyed = true;
            s_live.Remove(m_instanceId);
        }
    }
}
