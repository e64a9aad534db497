/*
 * Shows a sequence of data values as UI elements cloned from a template, using storage that is
 * created the first time it is needed. Elements do not apply the data themselves: Add takes an
 * element from storage and hands it, together with the value, to UpdateHandler. SetData clears the
 * collection, adds each value again, and then disposes the clear token.
 */
using Rock.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An item collection which can represent any UI item.
/// </summary>
/// <typeparam name="TData"> The type of the data to represent. </typeparam>
[Serializable]
public struct GenericItemCollection<TData>
{
    /// <summary>
    /// Gives the serialized template field's name as a constant for code that looks it up by name.
    /// </summary>
    public const string TemplateFieldName = nameof(m_template);

    public GenericItemElement Template => m_template;

    [SerializeField]
    [NotNull]
    GenericItemElement m_template;

    ItemCollectionStorage<GenericItemElement> m_storage;

    public UpdateDelegate UpdateHandler
    {
        get => m_updateHandler;
        set => m_updateHandler = value;
    }

    UpdateDelegate m_updateHandler;

    public ItemCollectionStorage<GenericItemElement> Storage
    {
        get
        {
            if (m_storage == null)
            {
                // The template is deactivated on first access, before the storage is built from
                // it.
                m_template.gameObject.SetActive(false);
                m_storage = new ItemCollectionStorage<GenericItemElement>(m_template);
            }
            return m_storage;
        }
    }

    public GenericItemCollection(GenericItemElement template)
    {
        m_template = template;
        m_storage = null;
        m_updateHandler = null;
    }

    public GenericItemElement Add(TData data)
    {
        var added = Storage.Add();
        SetData(added, data);
        return added;
    }

    /// <summary>
    /// With no handler set, an added element keeps whatever state the storage gives it.
    /// </summary>
    void SetData(GenericItemElement element, TData data) => m_updateHandler?.Invoke(element, data);

    public ItemCollectionStorage.Token Clear() => Storage.Clear();

    public void SetData<TEnumerator>(TEnumerator enumerator) where TEnumerator : IEnumerator<TData>
    {
        // Disposing the token after the loop deactivates elements from the new count up to the
        // dirty count, hiding elements left over from the previous contents.
        using var token = Clear();
        while (enumerator.MoveNext())
        {
            Add(enumerator.Current);
        }
    }

    public void Destroy()
    {
        // Nothing is destroyed if Storage was never accessed.
        if (m_storage != null)
        {
            m_storage.Destroy();
        }
    }

    public delegate void UpdateDelegate(GenericItemElement component, TData data);
}
