/*
 * Walks a Transform's direct children from the last index down to zero, and works as both
 * enumerator and enumerable so foreach runs on the struct itself. The index starts at childCount
 * and MoveNext decrements before each read, so the first Current is the last child. Current calls
 * GetChild on every read.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public struct ReverseChildEnumerator : IEnumerator<Transform>, IEnumerable<Transform>
{
    public Transform Current => m_obj.GetChild(m_childIndex);
    object System.Collections.IEnumerator.Current => Current;
    /// <summary>
    /// Enumerates a boxed copy, so it lists the children still ahead without moving this
    /// enumerator.
    /// </summary>
    Transform[] DebugValues => this.ToArray();


    public ReverseChildEnumerator(Transform obj)
    {
        m_obj = obj;
        m_childIndex = m_obj.childCount;
    }


    public bool MoveNext()
    {
        m_childIndex--;

        while (m_childIndex >= 0)
        {
            if (Current != null)
                return true;

            m_childIndex--;
        }

        return false;
    }


    public ReverseChildEnumerator GetEnumerator()
    {
        return this;
    }


    void System.IDisposable.Dispose()
    {
    }


    void System.Collections.IEnumerator.Reset()
    {
        m_childIndex = m_obj.childCount;
    }


    IEnumerator<Transform> IEnumerable<Transform>.GetEnumerator() => GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();


    // State

    private Transform m_obj;
    private int m_childIndex;
}
