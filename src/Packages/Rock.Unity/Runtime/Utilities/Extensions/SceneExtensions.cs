/*
 * Queries a scene through its root objects, which each method reads into one static list held by
 * Temporary() in a using scope for the length of the call. Find returns the first match: it checks
 * roots in the order Unity returns them and searches each root's hierarchy with
 * GetComponentInChildren.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine;


public static class SceneExtensions
{
    public static GameObject GetRoot(this Scene scene, int rootIndex)
    {
        using var tmp = m_tmpRoots.Temporary();
        scene.GetRootGameObjects(m_tmpRoots);
        // The root is read before the using scope ends.
        return m_tmpRoots.At(rootIndex, null);
    }
    public static SceneRootIterator GetRoots(this Scene scene)
    {
        return new(scene);
    }

    public static T Find<T>(this Scene scene, bool includeInactive = true) where T : class
    {
        using var tmp = m_tmpRoots.Temporary();
        scene.GetRootGameObjects(m_tmpRoots);
        foreach (GameObject root in m_tmpRoots)
        {
            T found = root.GetComponentInChildren<T>(includeInactive);
            if (found != null)
                return found;
        }
        return null;
    }
    public static T[] FindAll<T>(this Scene scene, bool includeInactive = true) where T : class
    {
        List<T> result = new();
        scene.FindAll(result, includeInactive);
        return result.ToArray();
    }
    /// <summary>
    /// Appends to result without clearing it, so matches from earlier calls or other scenes stay in
    /// the list.
    /// </summary>
    public static void FindAll<T>(this Scene scene, List<T> result, bool includeInactive = true) where T : class
    {
        using var tmp = m_tmpRoots.Temporary();
        scene.GetRootGameObjects(m_tmpRoots);
        foreach (GameObject root in m_tmpRoots)
        {
            foreach (T component in root.transform.GetComponentsInChildren<T>(includeInactive))
                result.Add(component);
        }
    }


    private static List<GameObject> m_tmpRoots = new(1024);
}
