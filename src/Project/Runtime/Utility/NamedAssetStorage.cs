using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static class NamedAssetStorage
{
    /// <summary>
    /// Stores different object references by string.   
    /// </summary>
    private static readonly Dictionary<string, LazyWrapper<Object>> m_assets = new Dictionary<string, LazyWrapper<Object>>(32, StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Stores <paramref name="asset"/> under the key <paramref name="name"/>.
    /// </summary>
    public static void SetAsset<T>(string name, LazyLoadReference<T> asset) where T : Object
    {
        m_assets[name] = LazyWrapper<Object>.Create(asset);
    }

    /// <summary>
    /// Returns the asset by <paramref name="name"/>. Returns null if nothing is stored under this key.
    /// </summary>
    public static T GetValueOrDefault<T>(string name) where T : Object
    {
        return TryGet(name, out T result) ? result : null;
    }

    /// <summary>
    /// Tries to get the asset by key <paramref name="name"/>
    /// </summary>
    /// <param name="result">Will be assigned the asset or null.</param>
    /// <returns>Returns <see langword="true"/> if the asset could be casted and <paramref name="result"/> is not null.</returns>
    public static bool TryGet<T>(string name, out T result) where T : Object
    {
        if (!m_assets.TryGetValue(name, out LazyWrapper<Object> wrapper))
        {
            result = null;

            return false;
        }

        return TryCastAsset(wrapper.Value, out result);
    }

    private static bool TryCastAsset<T>(Object asset, out T result) where T : Object
    {
        if (asset == null)
        {
            result = null;

            return false;
        }

        if (asset.TryCast(out result))
        {
            return true;
        }

        return false;
    }
}
