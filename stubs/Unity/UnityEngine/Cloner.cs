// Stand-in for the Unity engine's object cloning behind Object.Instantiate (internal).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Copies a GameObject hierarchy with its components, or a ScriptableObject: serialized fields of scripts (all fields
    /// of engine types) are copied by reflection, references into the copied hierarchy are remapped to the clones,
    /// arrays and lists are copied.
    /// </summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool setWorld, Vector3 position, Quaternion rotation)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, null);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject)
                {
                    ScriptRunner.SendMessage(copy, "Awake");
                    ScriptRunner.SendMessage(copy, "OnEnable");
                }
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component component && !(component is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                    if (component is Behaviour behaviour)
                    {
                        ((Behaviour)pair.Value).m_enabled = behaviour.m_enabled;
                    }
                }
            }
            root.name = source.name + "(Clone)";
            if (parent != null)
            {
                root.m_transform.SetParent(parent, false);
            }
            else
            {
                root.m_transform.position = source.m_transform.position;
                root.m_transform.rotation = source.m_transform.rotation;
            }
            if (setWorld)
            {
                root.m_transform.position = position;
                root.m_transform.rotation = rotation;
            }
            root.SetActive(source.m_activeSelf);
            return map[original];
        }

        /// <summary>Builds the copy of one object and its children, inactive at the root and without callbacks.</summary>
        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name, false);
            map.Add(source, clone);
            if (source.m_transform.GetType() != typeof(Transform))
            {
                clone.CreateComponent(source.m_transform.GetType());
            }
            clone.m_transform.CopyStateFrom(source.m_transform);
            map.Add(source.m_transform, clone.m_transform);
            clone.layer = source.layer;
            clone.tag = source.tag;
            clone.hideFlags = source.hideFlags;
            if (parent != null)
            {
                clone.m_transform.SetParent(parent, false);
                clone.m_activeSelf = source.m_activeSelf;
            }
            foreach (Component component in source.m_components)
            {
                if (!(component is Transform))
                {
                    map.Add(component, clone.CreateComponent(component.GetType()));
                }
            }
            foreach (Transform child in source.m_transform.m_children)
            {
                CloneTree(child.m_gameObject, clone.m_transform, map);
            }
            return clone;
        }

        private static bool IsEngineCoreType(Type type)
        {
            return type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)
                || type == typeof(Transform) || type == typeof(ScriptableObject) || type == typeof(GameObject);
        }

        private static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != null && !IsEngineCoreType(type); type = type.BaseType)
            {
                bool engineType = type.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((engineType && !field.IsDefined(typeof(NonSerializedAttribute), false)) || IsSerialized(field))
                    {
                        field.SetValue(target, Remap(field.GetValue(source), map));
                    }
                }
            }
        }

        /// <summary>Unity's rule for script fields: public or [SerializeField], not readonly, not [NonSerialized].</summary>
        private static bool IsSerialized(FieldInfo field)
        {
            // Only the field's modifiers and attributes are checked here, not its type, so a
            // public field of a type Unity does not serialize, such as a Dictionary or an
            // interface, still gets the original's value in the clone, where Unity leaves the
            // clone's field as its constructor set it.
            return !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && (field.IsPublic || field.IsDefined(typeof(SerializeField), false));
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                return map != null && map.TryGetValue(obj, out Object clone) ? clone : value;
            }
            if (value is Array array && array.Rank == 1)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // Any other reference is assigned as it is, so original and clone share one instance
            // of a nested [Serializable] class, where Unity's serializer gives the clone its own
            // copy.
            return value;
        }
    }
}
