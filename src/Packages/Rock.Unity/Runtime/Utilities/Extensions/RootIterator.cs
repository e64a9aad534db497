/*
 * Enumerates the root GameObjects of every loaded scene, scene by scene in SceneManager order.
 * Start from Roots, which sets both indices to -1 and an empty root array so that the first
 * MoveNext goes straight to scene 0. When one scene's roots run out, MoveNext skips scenes that
 * are unloaded or have no roots.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;


public struct RootIterator : IEnumerator<GameObject>, IEnumerable<GameObject>
{
    public GameObject Current => m_roots[m_rootIndex];
    object System.Collections.IEnumerator.Current => Current;
    public static RootIterator Roots => new RootIterator(null);


    private RootIterator(object _)
    {
        m_sceneIndex = -1;
        m_rootIndex = -1;
        m_roots = EmptyArray<GameObject>.Value;
    }


    public bool MoveNext()
    {
        m_rootIndex++;
        while (m_rootIndex >= m_roots.Length)
        {
            if (++m_sceneIndex >= SceneManager.sceneCount)
                return false;
            Scene scene = SceneManager.GetSceneAt(m_sceneIndex);
            if (scene.isLoaded && scene.rootCount > 0)
            {
                scene.GetRootGameObjects(m_tmpObjects);
                // Each GetRootGameObjects call overwrites the static list, so the roots are copied
                // into an array this iterator owns.
                m_roots = m_tmpObjects.ToArray();
                m_rootIndex = 0;
                return true;
            }
        }
        return true;
    }


    void System.Collections.IEnumerator.Reset()
    {
        this = new RootIterator(null);
    }
    void System.IDisposable.Dispose()
    {
    }


    private RootIterator GetEnumerator() => this;
    IEnumerator<GameObject> IEnumerable<GameObject>.GetEnumerator() => GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();


    // State

    private static List<GameObject> m_tmpObjects = new(64);
    private int m_sceneIndex;
    private GameObject[] m_roots;
    private int m_rootIndex;
}
