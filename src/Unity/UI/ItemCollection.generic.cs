using Rock.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wrapper with which implements <see cref="IItemCollection"/> with a specialized component type.
/// <para/>
/// Use <see cref="Add(TData)"/> to "add" new items to the collection.
/// \n
/// Alternatively, invoke <see cref="SetData{TEnumerator}(TEnumerator)"/> with an enumerator to recreate the collection entirely.
/// </summary>
/// <typeparam name="TData"> The type of data in the list; checked for compatibility. </typeparam>
/// <typeparam name="TElement"> The type of the appearance component. </typeparam>
[Serializable]
public struct ItemCollection<TData, TElement> : IItemCollection<TData> where TElement : ItemElement<TData>
{
    public const string TemplateFieldName = nameof(m_template);

    /// <summary>
    /// The template item component for the collection.
    /// \n
    /// Use <see cref="Add(TData)"/> to "add" new items to the collection.
    /// \n
    /// Alternatively, invoke <see cref="SetData{TEnumerator}(TEnumerator)"/> with an enumerator to recreate the collection entirely.
    /// </summary>
    public TElement Template => m_template;

    /// <summary>
    /// The template item component for the collection.
    /// </summary>
    [SerializeField]
    [NotNull]
    TElement m_template;

    /// <summary>
    /// Internal collection of components which make up this list. Do not use directly.
    /// </summary>
    ItemCollectionStorage<TElement> m_storage;

    public ItemCollectionStorage<TElement> Storage
    {
        get
        {
            if (m_storage == null)
            {
                m_template.gameObject.SetActive(false);
                m_storage = new ItemCollectionStorage<TElement>(m_template);
            }
            return m_storage;
        }
    }

    /// <summary>
    /// Initializes the collection with a set of components.
    /// </summary>
    public ItemCollection(TElement template)
    {
        m_template = template;
        m_storage = null;
    }

    /// <summary>
    /// Adds the specified data to the collection.
    /// </summary>
    public TElement Add(TData data)
    {
        var added = Storage.Add();
        added.SetData(data);
        return added;
    }

    /// <summary>
    /// Prepares the collection to be completely overwritten with new data.
    /// </summary>
    /// <remarks>
    /// This function <b>MUST</b> be used with a using statement.
    /// </remarks>
    public ItemCollectionStorage.Token Clear() => Storage.Clear();

    /// <summary>
    /// Clears the collection and then re-adds all items in the enumerator.
    /// </summary>
    /// <typeparam name="TEnumerator"> The type of the enumerator. </typeparam>
    /// <param name="enumerator"> The enumerator. </param>
    public void SetData<TEnumerator>(TEnumerator enumerator) where TEnumerator : IEnumerator<TData>
    {
        using var token = Clear();
        while (enumerator.MoveNext())
        {
            Add(enumerator.Current);
        }
    }

    /// <summary>
    /// Destroys the components of the collection.
    /// </summary>
    public void Destroy()
    {
        if (m_storage != null)
        {
            m_storage.Destroy();
        }
    }

    Component IItemCollection<TData>.Add(TData data) => Add(data);
}
