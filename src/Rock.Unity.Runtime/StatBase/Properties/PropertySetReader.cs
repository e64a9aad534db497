/*
 * Wraps a PropertySet that may be null, treats null as an empty set, and exposes only read
 * operations; the implicit conversion from PropertySet lets any set be used where a reader is
 * expected.
 */
using System;
using UnityEngine;

[Serializable]
public struct PropertySetReader
{
    /// <summary>
    /// Never assigned, so its wrapped set is null and it behaves as an empty set.
    /// </summary>
    public static PropertySetReader EmptySet;

    [SerializeField] private PropertySet m_set;
    public ListReader<PropertyItem> Items => m_set == null ? ListReader<PropertyItem>.Empty : m_set.Items;

    public int Count => m_set == null ? 0 : m_set.Items.Count;
    public PropertyValue this[Property property] => m_set == null ? PropertyValue.Null : m_set[property];

    public PropertySetReader(PropertySet propertySet)
    {
        m_set = propertySet;
    }

    /// <summary>
    /// Identical references, including two null sets, match at once. Otherwise the sets match when
    /// their counts agree and their items agree position by position, which depends on both lists
    /// being in the same sorted order. A null set and an empty set match because both count zero.
    /// </summary>
    public bool Matches(PropertySetReader propertySetReader)
    {
        if (m_set == propertySetReader.m_set)
            return true;

        int count1 = Count;
        int count2 = propertySetReader.Count;
        if (count1 == count2)
        {
            for (int i = 0; i < count1; i++)
            {
                if (m_set.Items[i] != propertySetReader.m_set.Items[i])
                    return false;
            }
            return true;
        }
        return false;
    }

    public int GetIndex(Property property)
    {
        if (m_set == null)
            return -1;

        return m_set.GetIndex(property);
    }

    public bool Contains(Property property)
    {
        if (m_set == null)
            return false;

        return m_set.Contains(property);
    }

    public bool TryGet(Property property, out PropertyValue value)
    {
        if (m_set != null)
            return m_set.TryGet(property, out value);

        value = PropertyValue.Null;
        return false;
    }

    /// <summary>
    /// Returns null rather than an empty set when there is nothing to copy.
    /// </summary>
    public PropertySet Clone()
    {
        if (m_set == null || m_set.Count <= 0)
            return null;

        return new PropertySet(m_set);
    }

    /// <summary>
    /// Returns the wrapped set itself, not a copy, so any writes made through it change what this
    /// reader sees.
    /// </summary>
    public static PropertySet GetInternalSet(PropertySetReader reader)
    {
        return reader.m_set;
    }

    public static implicit operator PropertySetReader(PropertySet propertySet)
    {
        return new PropertySetReader(propertySet);
    }
}
