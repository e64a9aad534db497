using UnityEngine;

using System.Collections.Generic;

/// <summary>Cache for prefabs. Simplifies following pattern: "find prefab, if not found, instantiate".</summary>
public class PrefabSingletonCache : MonoBehaviour
{
    static PrefabSingletonCache m_instance;

    public static bool IsInitialized => m_instance != null;

    /// <summary>Gets the cache instance of the scene.</summary>
    public static PrefabSingletonCache Instance
    {
        get
        {
            if (m_instance == null)
            {
                Debug.LogError("PrefabSingletonCache not found in scene");
            }

            return m_instance;
        }
    }

    void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;
        }
    }

    void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    /// <summary>Returns prefab inscance for given prefab.</summary>
    /// <remarks>
    /// First time it can be called, it will instantiate the prefab.
    /// This might take a noticable time but after, the function will always return instance almost instantly.
    /// </remarks>
    /// <param name="prefab">Prefab.</param>
    /// <returns>Instance.</returns>
    public GameObject GetPrefabInstance(GameObject prefab) => GetPrefabInstance(prefab, out _);

    /// <summary>Returns prefab inscance for given prefab.</summary>
    /// <remarks>
    /// After first call, component will store instantiated prefab copy in-memory forever.
    ///
    /// First time it can be called, it will instantiate the prefab.
    /// This might take a noticable time but after, the function will always return instance almost instantly.     
    /// </remarks>
    /// <typeparam name="T">Component type.</typeparam>
    /// <param name="prefab">Prefab.</param>
    /// <returns>Instance.</returns>
    public T GetPrefabInstance<T>(T prefab) where T: Component => GetPrefabInstance(prefab, out _);

    /// <summary>Returns prefab inscance for given prefab.</summary>
    /// <remarks>
    /// First time it can be called, it will instantiate the prefab.
    /// This might take a noticable time but after, the function will always return instance almost instantly.
    /// </remarks>
    /// <param name="prefab">Prefab.</param>
    /// <param name="instantiated">Value indicating that instance was created.</param>
    /// <returns>Instance.</returns>
    public GameObject GetPrefabInstance(GameObject prefab, out bool instantiated)
    {
        return GetPrefabInstance(prefab.transform, out instantiated).gameObject;
    }

    /// <summary>Returns prefab inscance for given prefab.</summary>
    /// <remarks>
    /// First time it can be called, it will instantiate the prefab.
    /// This might take a noticable time but after, the function will always return instance almost instantly.
    /// </remarks>
    /// <param name="prefab">Prefab.</param>
    /// <param name="instantiated">Value indicating that instance was created.</param>
    /// <typeparam name="T">Component type.</typeparam>
    /// <returns>Instance.</returns>
    public T GetPrefabInstance<T>(T prefab, out bool instantiated) where T: Component
    {
        if (m_prefabInstances.TryGetValue(prefab, out Component cached))
        {
            instantiated = false;
            return (T)cached;
        }

        // Instantiated element will create element once and store it for later
        instantiated = true;
        T instantiatedObject = Instantiate(prefab);

        m_prefabInstances.Add(prefab, instantiatedObject);
        return instantiatedObject;
    }

    // Dictionary that keeps track of all instanced prefabs
    private Dictionary<Component, Component> m_prefabInstances = new Dictionary<Component, Component>(16);
}
