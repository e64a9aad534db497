using System;
using UnityEngine;

/// <summary>
/// Abstract base class for collections.
/// </summary>
public abstract class ItemCollectionStorage
{
    /// <summary>
    /// Represents an active token for a collection which is being updated.
    /// Disables the elements which are no longer in use through <see cref="Dispose"/>.
    /// </summary>
    public struct Token : IDisposable
    {
        public Token(ItemCollectionStorage storage, Component[] elements)
        {
            m_storage = storage;
            m_elements = elements;
        }

        public void Dispose()
        {
            m_storage.DeactivateRemainingElements(m_elements);
        }

        ItemCollectionStorage m_storage;
        Component[] m_elements;
    }

    protected int m_count;
    protected int m_dirtyElementCount;

    /// <summary>
    /// Disables elements in the set range.
    /// </summary>
    protected void DeactivateRemainingElements(Component[] elements)
    {
        for (var i = m_count; i < m_dirtyElementCount; i++)
        {
            elements[i].gameObject.SetActive(false);
        }

        m_dirtyElementCount = 0;
    }
}
