/*
 * Keeps one config object per type, held in a dictionary of stores. GlobalConfig<T> fetches its
 * typed store once through GetStore<T> and caches it in a static field. The non-generic calls
 * reach the same stores through the dictionary by Type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// General static store for globally available configurations. This is an alternative to using singleton pattern with [FindObjectOfType] or referencing
/// a central player prefab.
/// </summary>
public static class GlobalConfig
{
    private static readonly Dictionary<Type, Store> m_stores = new Dictionary<Type, Store>(32);

    public static DictionaryReader<Type, Store> Stores => m_stores;

    public static UnityEngine.Object GetConfig(Type type)
    {
        return m_stores.TryGetValue(type, out Store store) ? store.GenericValue : null;
    }

    public static bool TryGetConfig(Type type, out UnityEngine.Object value)
    {
        if (m_stores.TryGetValue(type, out Store store))
        {
            value = store.GenericValue;

            // A store can exist with a null or destroyed value, and that still counts as not
            // found.
            return value != null;
        }

        value = null;

        return false;
    }

    public static bool TryGetConfig<T>(out T value) where T : UnityEngine.Object
    {
        value = GlobalConfig<T>.Value;

        return value != null;
    }

    public static void SetConfig(UnityEngine.Object asset)
    {
        // The key is the asset's runtime type, so a subclass instance lands under its own type
        // rather than under a base type's store.
        Type type = asset.GetType();

        if (!m_stores.TryGetValue(type, out Store store))
        {
            // A store created here is untyped; GetStore<T> later replaces it with a Store<T> and
            // carries the value over.
            store = new Store<UnityEngine.Object>()
            {
                Value = asset,
            };

            m_stores[type] = store;
        }
    
        store.GenericValue = asset;
    }

    public static Store<T> GetStore<T>() where T : UnityEngine.Object
    {
        Type type = typeof(T);

        // Return existing store
        if (m_stores.TryGetValue(type, out Store storeBase))
        {
            // Store already exists but type is wrong -> create new
            if (!(storeBase is Store<T> store))
            {
                // Example: SetConfig on a Foo asset creates a Store<Object>. The first
                // GlobalConfig<Foo> access replaces it here with a Store<Foo> holding that asset,
                // so the cached typed store and the dictionary entry stay the same object.
                store = new Store<T>()
                {
                    // Assign previous value
                    Value = (T)storeBase.GenericValue,
                };

                m_stores[type] = store;
            }

            return store;
        }
        // Or store new store
        else
        {
            var store = new Store<T>();

            m_stores[type] = store;

            return store;
        }
    }

    public abstract class Store
    {
        public abstract UnityEngine.Object GenericValue { get; set; }
    }

    public class Store<T> : Store where T : UnityEngine.Object
    {
        /// <inheritdoc cref="GlobalConfig{T}.Value"/>
        public T Value;

        /// <summary>
        /// Setting through the base property casts to T and throws if the object is not a T.
        /// </summary>
        public override UnityEngine.Object GenericValue { get => Value; set => Value = (T)value; }
    }
}

public static class GlobalConfig<T> where T : UnityEngine.Object
{
    /// <inheritdoc cref="GlobalConfig{T}.Value"/>
    public static readonly GlobalConfig.Store<T> Store = GlobalConfig.GetStore<T>();

    /// <inheritdoc cref="GlobalConfig{T}.Value"/>
    public static T Value { get => Store.Value; set => Store.Value = value; }

    /// <summary>
    /// Returns <see cref="Value"/>.
    /// </summary>
    public static T ValueWithEditorFallback => Value;
}
