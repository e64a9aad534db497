/*
 * Exposes GameObject's non-public GetComponentsInternal through a delegate that is built once and
 * shared by every call. The two search helpers pass fixed flags that differ only in reverse, and
 * they fill the caller's list instead of allocating an array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameObjectExtensions
{
    public delegate Array GetComponentsInternalDelegate(GameObject gameObj, Type type, bool useSearchTypeAsArrayReturnType, bool recursive, bool includeInactive, bool reverse, object resultList);

    /// <summary>
    /// The delegate takes the GameObject as its first argument, so each Invoke supplies the target
    /// instance explicitly.
    /// </summary>
    private static readonly GetComponentsInternalDelegate m_getComponentsInternal = typeof(GameObject).GetInstanceMethod<GetComponentsInternalDelegate>("GetComponentsInternal");

    public static Array GetComponentsInternal(this GameObject gameObject, Type type, bool useSearchTypeAsArrayReturnType, bool recursive, bool includeInactive, bool reverse, object resultList)
    {
        return m_getComponentsInternal.Invoke(gameObject, type, useSearchTypeAsArrayReturnType, recursive, includeInactive, reverse, resultList);
    }

    public static void GetComponentsInChildren(this GameObject gameObject, Type componentType, bool includeInactive, List<Component> results)
    {
        // The returned array is discarded; matches are written into results, which is passed as
        // the internal result list.
        m_getComponentsInternal.Invoke(gameObject, componentType, false, true, includeInactive, false, results);
    }

    public static void GetComponentsInParents(this GameObject gameObject, Type componentType, bool includeInactive, List<Component> results)
    {
        m_getComponentsInternal.Invoke(gameObject, componentType, false, true, includeInactive, true, results);
    }
}
