/*
 * Enumerates the loaded scenes by index and skips any whose isLoaded is false. Start from Scenes,
 * which sets the index to -1. A default instance starts at 0, so its first MoveNext moves to index
 * 1 and scene 0 is missed. Current asks SceneManager again on every read.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;


public struct SceneIterator : IEnumerator<Scene>, IEnumerable<Scene>
{
    public Scene Current => SceneManager.GetSceneAt(m_sceneIndex);
    object System.Collections.IEnumerator.Current => Current;
    public static SceneIterator Scenes => new SceneIterator() { m_sceneIndex = -1 };


    public bool MoveNext()
    {
        while (++m_sceneIndex < SceneManager.sceneCount)
        {
            if (SceneManager.GetSceneAt(m_sceneIndex).isLoaded)
                return true;
        }

        return false;
    }


    void System.Collections.IEnumerator.Reset()
    {
        m_sceneIndex = -1;
    }
    void System.IDisposable.Dispose()
    {
    }


    private SceneIterator GetEnumerator() => this;
    IEnumerator<Scene> IEnumerable<Scene>.GetEnumerator() => GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();


    // State

    private int m_sceneIndex;
}
