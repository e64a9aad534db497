/*
 * Extension helpers for Unity objects. They look up components without failing when the owner is
 * null or destroyed, map components to their GameObjects, and check which objects can be toggled
 * active. They also destroy objects in the way the current mode allows, clone prefabs without
 * running their start-up callbacks, and read or adjust transforms. Each method stands alone and
 * holds no shared state except the fixed list of toggleable types.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class UnityObjectExtensions
    {
        /// <summary>The object types that <see cref="SetActive(Object, bool)"/> supports.</summary>
        public static IEnumerable<Type> SetActiveObjectTypes { get; } = new[] { typeof(GameObject), typeof(Behaviour), typeof(Renderer), typeof(Collider), typeof(ParticleSystem) };

        public static bool IsSetActiveSupported(this Object obj)
        {
            // Uses IsInstanceOfType, so subclasses such as a MonoBehaviour count as Behaviour; a
            // null obj matches no type and returns false.
            foreach (var type in SetActiveObjectTypes)
            {
                if (type.IsInstanceOfType(obj))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool TryGetComponentSafe<T>(this GameObject gameObject, out T component)
        {
            component = default;
            // Unity's overloaded != treats a destroyed object as null, so a destroyed owner also
            // returns false with component left at default.
            return gameObject != null && gameObject.TryGetComponent(out component);
        }

        public static bool TryGetComponentSafe<T>(this Component owner, out T component)
        {
            component = default;
            return owner != null && owner.TryGetComponent(out component);
        }

        public static T TryGetComponentSafe<T>(this GameObject gameObject)
        {
            // The success flag is dropped; the caller gets default when the object is null,
            // destroyed or lacks the component.
            gameObject.TryGetComponentSafe(out T component);
            return component;
        }

        public static GameObject GetGameObject(this Component component)
        {
            return component != null ? component.gameObject : null;
        }

        public static GameObject AsGameObject(this Object obj)
        {
            // Components map to their GameObject, a GameObject maps to itself, and any other
            // object type gives null.
            return obj is Component component ? component.GetGameObject() : obj as GameObject;
        }

        public static ChildEnumerator GetChildren(this Transform transform)
        {
            return new ChildEnumerator(transform);
        }

        /// <summary>Destroy in play mode, DestroyImmediate otherwise.</summary>
        public static void DestroyAuto(this Object obj)
        {
            // Destroy is deferred and only allowed while playing; outside play mode the object has
            // to go at once through DestroyImmediate.
            if (Application.isPlaying)
            {
                Object.Destroy(obj);
            }
            else
            {
                Object.DestroyImmediate(obj);
            }
        }

        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            // Adds a component only when none of type T exists, so repeated calls return the same
            // instance.
            return gameObject.TryGetComponent(out T component) ? component : gameObject.AddComponent<T>();
        }

        public static bool TryGetComponentInParent<T>(this GameObject gameObject, out T component)
        {
            // Unity searches the object itself before its ancestors, so a component on gameObject
            // is found first.
            component = gameObject.GetComponentInParent<T>();
            return component != null;
        }

        /// <summary>Instantiates the prefab as an inactive clone: no Awake or OnEnable runs until it is activated.</summary>
        public static T InstantiateDisabled<T>(this T prefab, Transform parent) where T : Component
        {
            var prefabObject = prefab.gameObject;
            bool wasActive = prefabObject.activeSelf;
            // The clone copies the prefab's inactive state, so it starts inactive under parent.
            prefabObject.SetActive(false);
            try
            {
                return Object.Instantiate(prefab, parent);
            }
            finally
            {
                // The finally block restores the prefab's own active flag even when Instantiate
                // throws.
                prefabObject.SetActive(wasActive);
            }
        }

        /// <summary>True only for an object that exists as a reference but was destroyed.</summary>
        public static bool IsDestroyed(this Object obj)
        {
            // ReferenceEquals sees the C# reference while Unity's == also reports destroyed
            // objects as null; a true null reference therefore returns false.
            return !ReferenceEquals(obj, null) && obj == null;
        }

        /// <summary>The names from the root down to the transform, "Root/Child".</summary>
        public static string GetPath(this Transform transform)
        {
            // Recurses up to the root; a Leaf under Child under Root gives "Root/Child/Leaf".
            return transform.parent != null ? transform.parent.GetPath() + "/" + transform.name : transform.name;
        }

        public static void SetScaleZ(this Transform transform, float z)
        {
            // localScale returns a copy, so the changed z only takes effect when the whole vector
            // is written back.
            var scale = transform.localScale;
            scale.z = z;
            transform.localScale = scale;
        }
    }
}
