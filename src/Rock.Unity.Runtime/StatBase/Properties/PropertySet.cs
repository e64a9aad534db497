/*
 * Holds property/value pairs in a list sorted by PropertyComparer. Set keeps at most one entry per
 * Property and inserts new keys in sorted position, and OnAfterDeserialize re-sorts whatever Unity
 * loaded. Lookups scan the list linearly, either by Property reference or by asset name, and wrap
 * the raw storage with the property's declared type to form a PropertyValue. A missing key gives
 * PropertyValue.Null or a caller-supplied default rather than an exception; only a null property
 * passed to Set or the constructor throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class PropertySet : ISerializationCallbackReceiver
{
    /// <summary>
    /// FormerlySerializedAs makes Unity also load data stored under the name m_items into this
    /// field.
    /// </summary>
    [SerializeField]
    [FormerlySerializedAs("m_items")]
    private List<PropertyItem> m_properties;
    
    public int Count => m_properties.Count;

    public ListReader<PropertyItem> Items => m_properties;

    /// <summary>
    /// Getting a missing property returns PropertyValue.Null. Setting goes through Set, so a null
    /// property throws.
    /// </summary>
    public PropertyValue this[Property property]
    {
        get
        {
            if (!TryGet(property, out PropertyValue value))
                return PropertyValue.Null;
            return value;
        }
        set
        {
            Set(property, value);
        }
    }

    //===============================================================================================================
    public PropertySet() : this(1) { }
    /// <summary>
    /// The list is never null after construction, so the other members use it without checks.
    /// </summary>
    public PropertySet(int defaultCapacity)
    {
        m_properties = new List<PropertyItem>(defaultCapacity);
    }
    /// <summary>
    /// Produces a set that holds exactly this one item; a null property throws
    /// ArgumentNullException.
    /// </summary>
    public PropertySet(Property property, PropertyValue value) : this()
    {
        if (property == null)
            throw new ArgumentNullException("property", "PropertySet cannot contain null property");

        m_properties = new List<PropertyItem>(1);
        m_properties.Add(new PropertyItem(property, value));
    }

    /// <summary>
    /// Copies the entries into a new list, so a later Set, Remove or Clear on either set leaves the
    /// other's list unchanged. A null set throws NullReferenceException.
    /// </summary>
    public PropertySet(PropertySet set)
    {
        m_properties = new List<PropertyItem>(set.m_properties);
    }


    public void Clear()
    {
        m_properties.Clear();
    }

    public void Set(PropertyItem stat)
    {
        Set(stat.Property, stat.PropertyValue);
    }
    /// <summary>
    /// An existing entry is overwritten in place, which keeps the sort order because its key does
    /// not change; a new key is inserted at its sorted position.
    /// </summary>
    public void Set(Property property, PropertyValue value)
    {
        if (property == null)
            throw new ArgumentNullException("property", "PropertySet cannot contain null property");

        var item = new PropertyItem(property, value);

        int index = GetIndex(property);
        if (index >= 0)
            m_properties[index] = item;
        else
            m_properties.InsertSorted(item, PropertyComparer.Instance);
    }

    /// <summary>
    /// Returns false and changes nothing when the property is absent.
    /// </summary>
    public bool Remove(Property property)
    {
        int index = GetIndex(property);
        if (index >= 0)
        {
            m_properties.RemoveAt(index);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Scans linearly, comparing Property with ==, and returns -1 when absent; the sort order is
    /// not used for the search.
    /// </summary>
    public int GetIndex(Property property)
    {
        var list = m_properties;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Property == property)
                return i;
        }
        return -1;
    }
    public bool Contains(Property property)
    {
        return GetIndex(property) >= 0;
    }

    /// <summary>
    /// Returns defaultValue both when the name is absent and when the stored value cannot be
    /// converted to propertyType.
    /// </summary>
    public T Get<T>(string propertyName, PropertyType<T> propertyType, T defaultValue = default(T))
    {
        if (TryGet(propertyName, out var value))
            return value.GetValueOrDefault(propertyType, defaultValue);
        return defaultValue;
    }
    public T Get<T>(Property property, PropertyType<T> propertyType, T defaultValue = default(T))
    {
        if (TryGet(property, out PropertyValue value))
            return value.GetValueOrDefault(propertyType, defaultValue);
        return defaultValue;
    }

    public bool TryGet(string propertyName, out PropertyValue value)
    {
        return TryGet(propertyName, out var property, out value);
    }
    /// <summary>
    /// Matches on the asset name and returns the first hit in sorted order, so if two properties
    /// share a name, the one that sorts first is returned.
    /// </summary>
    public bool TryGet(string propertyName, out Property property, out PropertyValue value)
    {
        foreach (var item in m_properties)
        {
            if (item.Property.name == propertyName)
            {
                property = item.Property;
                value = new PropertyValue(item.Value, property.Type);
                return true;
            }
        }
        property = null;
        value = PropertyValue.Null;
        return false;
    }

    public bool TryGet(Property property, out PropertyValue value)
    {
        // Specialized dictionary might be better suited where items are sorted by an index
        foreach (var item in m_properties)
        {
            if (item.Property == property)
            {
                value = new PropertyValue(item.Value, property.Type);
                return true;
            }
        }
        value = PropertyValue.Null;
        return false;
    }

    /// <summary>
    /// Returns the raw storage with no type attached; on a miss, storage is
    /// default(PropertyStorage).
    /// </summary>
    public bool TryGet(Property property, out PropertyStorage storage)
    {
        // Specialized dictionary might be better suited where items are sorted by an index
        foreach (var item in m_properties)
        {
            if (item.Property == property)
            {
                storage = item.Value;
                return true;
            }
        }
        storage = default(PropertyStorage);
        return false;
    }

    /// <summary>
    /// Replaces all contents with source's entries in source's order, and a null source leaves this
    /// set empty. Capacity is grown once up front so the adds that follow do not reallocate.
    /// </summary>
    public void SetStats(PropertySet source)
    {
        m_properties.Clear();
        if (source != null)
        {
            if (m_properties.Capacity < source.Count)
                m_properties.Capacity = source.Count;
            foreach (var item in source.m_properties)
            {
                m_properties.Add(item);
            }
        }
    }

    /// <summary>
    /// Unwraps the reader's underlying set; when that set is null, this set is left empty.
    /// </summary>
    public void SetStats(PropertySetReader source)
    {
        SetStats(PropertySetReader.GetInternalSet(source));
    }

    void ISerializationCallbackReceiver.OnBeforeSerialize() { }
    /// <summary>
    /// Re-sorting restores the order that Set relies on for insertion, since the loaded list can
    /// arrive in any order.
    /// </summary>
    void ISerializationCallbackReceiver.OnAfterDeserialize()
    {
        if (m_properties == null) // Can be set to null by Unity at deserialization
            m_properties = new List<PropertyItem>();

        m_properties.Sort(PropertyComparer.Instance);
    }
}
