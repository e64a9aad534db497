using UnityEngine;

namespace Rock.Tests
{
    /// <summary>Adds a component to a new object with its serialized fields set before Awake, as a scene file would.</summary>
    public static class ComponentScene
    {
        /// <summary>
        /// Fields are name/value pairs, so an odd count indexes past the end. The object stays
        /// inactive until they are set, so Awake and OnEnable see them.
        /// </summary>
        public static T Make<T>(params object[] fields) where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            var component = go.AddComponent<T>();
            for (int i = 0; i < fields.Length; i += 2)
            {
                component.Set((string)fields[i], fields[i + 1]);
            }
            go.SetActive(true);
            return component;
        }

        /// <summary>
        /// The object is active at once, so its component wakes with default fields.
        /// </summary>
        public static T Add<T>(string name, Vector3 position = default) where T : Component
        {
            var go = new GameObject(name);
            go.transform.position = position;
            return go.AddComponent<T>();
        }
    }
}
