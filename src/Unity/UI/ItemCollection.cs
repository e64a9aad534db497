using Rock.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wrapper which represents a list of [UI] items.
/// <para/>
/// Create new elements which represent data via <see cref="Add"/> & <see cref="SetData{TEnumerator}(TEnumerator)"/>.
/// </summary>
/// <remarks>
/// Automatically created as needed when "added" to. Only one component typically needs to be initialized per instance.
/// </remarks>
[Serializable]
public struct ItemCollection<TData> : IItemCollection<TData>
{
    public const string TemplateFieldName = nameof(m_template);

    /// <summary>
    /// The template item component for the collection.
    /// \n
    /// Use <see cref="Add(TData)"/> to "add" new items to the collection.
    /// \n
    /// Alternatively, invoke <see cref="SetData{TEnumerator}(TEnumerator)"/> with an enumerator to recreate the collection entirely.
    ///  </summary>
    public ItemElement<TData> Template => m_template;

    /// <summary>
    /// The template item component for the collection.
    /// </summary>
    [SerializeField]
    [NotNull]
    ItemElement<TData> m_template;

    /// <summary>
    /// Internal collection of components. Do not use directly.
    /// </summary>
    ItemCollectionStorage<ItemElement<TData>> m_storage;

    /// <summary>
    /// Internal collection of components which make up this list. Do not use directly.
    /// </summary>
    public ItemCollectionStorage<ItemElement<TData>> Storage
    {
        get
        {
            if (m_storage == null)
            {
                m_template.gameObject.SetActive(false);
                m_storage = new ItemCollectionStorage<ItemElement<TData>>(m_template);
            }
            return m_storage;
        }
    }

    /// <summary>
    /// Initializes the collection with a set of components.
    /// </summary>
    public ItemCollection(ItemElement<TData> template)
    {
        m_template = template;
        m_storage = null;
    }

    /// <summary>
    /// Adds the specified data to the collection.
    /// </summary>
    public ItemElement<TData> Add(TData data)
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
