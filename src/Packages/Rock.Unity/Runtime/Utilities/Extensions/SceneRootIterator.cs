/*
 * Enumerates the root GameObjects of one scene, or of every scene for a default instance, through
 * one static list shared by all instances. The constructor loads a single scene and sets the next
 * index to int.MaxValue, so FetchNextScene adds no more scenes. A default instance has a next
 * index of 0, so its first MoveNext loads scenes from index 0 on and skips those that yield no
 * roots. VerifyEmpty throws when the shared list still holds objects, which catches nested use or
 * a missing Dispose. Dispose and Reset clear the list.
 */
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using UnityEngine;


public struct SceneRootIterator : IEnumerable<GameObject>, IEnumerator<GameObject>
{
    public GameObject Current => m_enumerator.Current;
    object System.Collections.IEnumerator.Current => Current;


    public SceneRootIterator(Scene scene)
    {
        VerifyEmpty();

        m_nextSceneIndex = int.MaxValue;
        m_enumerator = default;
        LoadObjects(scene);
    }
    public static SceneRootIterator ActiveScene => new SceneRootIterator(SceneManager.GetActiveScene());
    public static SceneRootIterator LoadedScenes => default;
    /// <summary>
    /// Returns the same default state as LoadedScenes, so it also walks all loaded scenes.
    /// </summary>
    public static SceneRootIterator PrefabStageOrLoadedScenes => default;


    public void Dispose()
    {
        m_tmpList.Clear();
    }
    public bool MoveNext()
    {
        if (m_nextSceneIndex == 0)
        {
            VerifyEmpty();
            if (FetchNextScene() == false)
                return false;
        }

        while (m_enumerator.MoveNext() == false)
        {
            if (FetchNextScene() == false)
                return false;
        }

        return true;
    }


    private static void VerifyEmpty()
    {
        if (m_tmpList.Count > 0)
            throw new InvalidOperationException("SceneRootIterator cannot be used recursivly (or it was not disposed)");
    }


    private bool FetchNextScene()
    {
        while (m_nextSceneIndex < SceneManager.sceneCount)
        {
            LoadObjects(SceneManager.GetSceneAt(m_nextSceneIndex++));
            if (m_tmpList.Count > 0)
                return true;
        }
        return false;
    }
    private void LoadObjects(Scene scene)
    {
        // Outside play mode only loaded scenes give roots. Any other scene leaves the list empty
        // and counts as having none.
        if (scene.IsValid() && (Application.isPlaying || scene.isLoaded))
            scene.GetRootGameObjects(m_tmpList);
        else
            m_tmpList.Clear();
        m_enumerator = m_tmpList.GetEnumerator();
    }


    public void Reset()
    {
        m_tmpList.Clear();
        this = default;
    }
    public SceneRootIterator GetEnumerator() => this;
    IEnumerator<GameObject> IEnumerable<GameObject>.GetEnumerator() => GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();


    // State

    private static List<GameObject> m_tmpList = new(256);
    private int m_nextSceneIndex;
    private List<GameObject>.Enumerator m_enumerator;
}
