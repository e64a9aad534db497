using System;
using UnityEngine;

/// <summary>
/// A component which represents a list of other components.
/// These components are typically templates which are activated/deactivated to represent a collection.
/// </summary>
public class ItemCollectionStorage<TElement> : ItemCollectionStorage where TElement : Component
{
    TElement m_template;
    ArrayList<TElement> m_elements;

    /// <summary>
    /// The template component.
    /// </summary>
    public TElement Template => m_template;

    /// <summary>
    /// The components which are representing the items.
    /// A slice with a length of the number of active items.
    /// </summary>
    public ArraySlice<TElement> Elements => new(m_elements.Data, 0, m_count);

    /// <summary>
    /// The total list of components including inactive ones.
    /// </summary>
    public ArraySlice<TElement> BackingStore => m_elements;

    public ItemCollectionStorage(TElement template, int defaultCapacity = 4)
    {
        m_template = template;
        m_elements = new ArrayList<TElement>(defaultCapacity);
    }

    public void Destroy()
    {
        foreach (var element in m_elements)
        {
            element.gameObject.DestroyAuto();
        }

        // Reset both counts so the next Add instantiates afresh.
        m_elements.Clear();
        m_dirtyElementCount = 0;
        m_count = 0;
    }

    /// <summary>
    /// Adds a item component to the collection, instantiating a new copy of the template if one does not already exist or reusing a previously deactivated element.
    /// </summary>
    public TElement Add()
    {
        TElement next;
        // Reuse an element left past the active count before instantiating a new one.
        if (m_count < m_elements.Count)
        {
            next = m_elements[m_count++];
        }
        else
        {
            // Copies are parented beside the template.
            next = UnityEngine.Object.Instantiate(m_template, m_template.transform.parent);
            m_elements.Add(next);
            m_count++;
        }
        next.gameObject.SetActive(true);
        return next;
    }

    public Token Clear() => SetCount(0);

    public Token SetCount(int count)
    {
        // Count can only shrink here; growing goes through Add. With 5 active, SetCount(8) keeps
        // 5.
        count = Math.Min(count, m_count);
        // Elements past the new count are not deactivated here, so the dirty count keeps the
        // highest count seen.
        m_dirtyElementCount = Math.Max(m_dirtyElementCount, m_count);
        m_count = count;
        return new Token(this, m_elements.Data);
    }
}
