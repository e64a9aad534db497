// Stand-in for the Unity engine's UnityEngine.GameObject: only the members that src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>A node of the scene hierarchy holding components; its Transform is its first component.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal SceneData m_scene;
        private int m_layer;
        private string m_tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        /// <summary>Creates a root in the active scene; inactive ones get no callbacks until activated.</summary>
        internal GameObject(string name, bool active)
        {
            this.name = name;
            m_activeSelf = active;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            m_scene = SceneManager.ActiveSceneData;
            m_scene?.m_roots.Add(this);
        }

        public Transform transform => m_transform;

        public bool activeSelf => m_activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public int layer
        {
            get { return m_layer; }
            // Any int is kept here; Unity accepts only layers 0 to 31 and logs an error for other
            // values.
            set { m_layer = value; }
        }

        public string tag
        {
            get { return m_tag; }
            // Any string is kept here; Unity throws when the tag is not defined in the project's
            // tag list.
            set { m_tag = value; }
        }

        public Scene scene
        {
            get
            {
                SceneData data = m_transform.root.m_gameObject.m_scene;
                return new Scene(data != null ? data.m_handle : 0);
            }
        }

        public bool CompareTag(string tag)
        {
            return m_tag == tag;
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_activeSelf = value;
            if (activeInHierarchy != wasActive)
            {
                if (value)
                {
                    ScriptRunner.Activate(this);
                }
                else
                {
                    ScriptRunner.Deactivate(this);
                }
            }
        }

        /// <summary>Calls the one-argument message (e.g. OnTriggerEnter) on each script of the object that has it.</summary>
        public void SendMessage(string methodName, object value)
        {
            // When no script has the method, nothing happens here, while Unity's default
            // (SendMessageOptions.RequireReceiver) logs an error.
            foreach (var behaviour in GetComponents<MonoBehaviour>())
            {
                for (var type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    var method = type.GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                        | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, new[] { value.GetType() }, null);
                    if (method != null)
                    {
                        method.Invoke(behaviour, new[] { value });
                        break;
                    }
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the component (and those it requires); Awake/OnEnable run now when the object is active.</summary>
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }
            Component component = CreateComponent(componentType);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                ScriptRunner.AwakeAndEnable(behaviour);
            }
            return component;
        }

        /// <summary>Creates and attaches a component without any callback.</summary>
        internal Component CreateComponent(Type componentType)
        {
            if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                throw new ArgumentException("AddComponent: " + componentType + " is not a concrete Component type");
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.m_gameObject = this;
            if (component is Transform transform)
            {
                ReplaceTransform(transform);
            }
            else
            {
                m_components.Add(component);
            }
            if (component is MonoBehaviour behaviour)
            {
                ScriptRunner.Register(behaviour);
            }
            return component;
        }

        /// <summary>A Transform subtype (e.g. RectTransform) takes the place of the current Transform.</summary>
        private void ReplaceTransform(Transform replacement)
        {
            Transform old = m_transform;
            replacement.CopyStateFrom(old);
            replacement.m_parent = old.m_parent;
            replacement.m_children.AddRange(old.m_children);
            foreach (Transform child in replacement.m_children)
            {
                child.m_parent = replacement;
            }
            if (old.m_parent != null)
            {
                List<Transform> siblings = old.m_parent.m_children;
                siblings[siblings.IndexOf(old)] = replacement;
            }
            m_components[0] = replacement;
            m_transform = replacement;
            old.MarkDestroyed();
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in m_components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public bool TryGetComponent(Type type, out Component component)
        {
            component = GetComponent(type);
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            return (T[])GetComponentsInternal(typeof(T), true, false, true, false, null);
        }

        public void GetComponents<T>(List<T> results)
        {
            GetComponentsInternal(typeof(T), true, false, true, false, results);
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T), false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            List<Component> found = new List<Component>();
            GetComponentsInternal(type, false, true, includeInactive, false, found);
            return found.Count > 0 ? found[0] : null;
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T), false);
        }

        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            List<Component> found = new List<Component>();
            GetComponentsInternal(type, false, true, includeInactive, true, found);
            return found.Count > 0 ? found[0] : null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return (T[])GetComponentsInternal(typeof(T), true, true, includeInactive, false, null);
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            GetComponentsInternal(typeof(T), true, true, false, false, results);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            GetComponentsInternal(typeof(T), true, true, includeInactive, false, results);
        }

        public void GetComponentsInParent<T>(bool includeInactive, List<T> results)
        {
            GetComponentsInternal(typeof(T), true, true, includeInactive, true, results);
        }

        /// <summary>
        /// Component search: this object only, or the children depth-first (recursive), or this object and its parents
        /// (recursive + reverse). Fills resultList (cleared first) when given, otherwise returns an array.
        /// </summary>
        private Array GetComponentsInternal(Type type, bool useSearchTypeAsArrayReturnType, bool recursive, bool includeInactive, bool reverse, object resultList)
        {
            List<Component> found = new List<Component>();
            if (!recursive)
            {
                CollectComponents(type, found);
            }
            else if (reverse)
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                {
                    if (includeInactive || t.m_gameObject.activeInHierarchy)
                    {
                        t.m_gameObject.CollectComponents(type, found);
                    }
                }
            }
            else if (includeInactive || activeInHierarchy)
            {
                CollectInChildren(type, includeInactive, found);
            }

            if (resultList is IList list)
            {
                list.Clear();
                foreach (Component component in found)
                {
                    list.Add(component);
                }
                return null;
            }
            Array result = Array.CreateInstance(useSearchTypeAsArrayReturnType ? type : typeof(Component), found.Count);
            for (int i = 0; i < found.Count; i++)
            {
                result.SetValue(found[i], i);
            }
            return result;
        }

        private void CollectComponents(Type type, List<Component> found)
        {
            foreach (Component component in m_components)
            {
                if (type.IsInstanceOfType(component))
                {
                    found.Add(component);
                }
            }
        }

        private void CollectInChildren(Type type, bool includeInactive, List<Component> found)
        {
            CollectComponents(type, found);
            foreach (Transform child in m_transform.m_children)
            {
                if (includeInactive || child.m_gameObject.m_activeSelf)
                {
                    child.m_gameObject.CollectInChildren(type, includeInactive, found);
                }
            }
        }
    }
}
