/*
 * Defines named property types that pair a name and optional metadata with a handler, and keeps a
 * global name-to-type registry. The built-in types are created as typed PropertyType<T> wrappers
 * and registered by name in the static constructor. Only the name and metadata are serialized.
 * After deserialization the handler is restored by looking the name up in the registry.
 * PropertyType<T> pairs an untyped instance with a typed handler and converts implicitly in both
 * directions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PropertyType : ISerializationCallbackReceiver
{
    /// <summary>
    /// String copies of the serialized field names m_name and m_metadata, for code that addresses
    /// those fields by name.
    /// </summary>
    public const string NameField = "m_name";
    public const string MetadataField = "m_metadata";

    public static readonly PropertyType Null = new PropertyType("Null", new PropertyHandlerNull());
    public static readonly PropertyType<float> Float = Create("Float", new PropertyHandlerFloat());
    public static readonly PropertyType<int> Int = Create("Int", new PropertyHandlerInt());
    public static readonly PropertyType<bool> Bool = Create("Bool", new PropertyHandlerBool());
    public static readonly PropertyType<string> String = Create("String", new PropertyHandlerString());
    public static readonly PropertyType<UnityEngine.Object> Resource = Create("Resource", new PropertyHandlerResource());
    public static readonly PropertyType<UnityEngine.Object> SceneObject = Create("SceneObject", new PropertyHandlerSceneObject());
    public static readonly PropertyType<Color> Color= Create("Color", new PropertyHandlerColor());

    /// <summary>
    /// Registry keyed by exact, case-sensitive name; it is filled in the static constructor, which
    /// runs after the field initializers above, so the built-in instances already exist when
    /// registered.
    /// </summary>
    private static Dictionary<string, PropertyType> m_types;

    [SerializeField] private string m_name;
    [SerializeField] private MetaData[] m_metadata;
    /// <summary>
    /// Not serialized; OnAfterDeserialize rebuilds it from the registry.
    /// </summary>
    private PropertyHandler m_handler;

    public string Name => m_name;
    public ArrayReader<MetaData> Metadata => m_metadata;
    public PropertyHandler Handler => m_handler;

    public static DictionaryReader<string,PropertyType> Types => m_types;

    //===========================================================================================================
    static PropertyType()
    {
        m_types = new Dictionary<string, PropertyType>();
        Register(PropertyType.Null);
        Register(PropertyType.Float);
        Register(PropertyType.Int);
        Register(PropertyType.Bool);
        Register(PropertyType.String);
        Register(PropertyType.Resource);
        Register(PropertyType.SceneObject);
        Register(PropertyType.Color);
    }

    private PropertyType()
    {
    }
    private PropertyType(string name, PropertyHandler handler)
    {
        m_name = name;
        m_handler = handler;
    }


    //===========================================================================================================
    public override string ToString()
    {
        return m_name;
    }

    public bool HasMetaData(string metaName)
    {
        if (m_metadata == null)
            return false;

        foreach (var m in m_metadata)
        {
            // Metadata names match case-insensitively, unlike registry names; the first matching
            // entry wins.
            if (m.Name.Equals(metaName, StringComparison.OrdinalIgnoreCase))
                return true;
        }
        return false;
    }

    public string GetMetaData(string metaName)
    {
        if (m_metadata == null)
            return null;

        foreach (var m in m_metadata)
        {
            if (m.Name.Equals(metaName, StringComparison.OrdinalIgnoreCase))
                return m.Value;
        }
        return null;
    }

    void ISerializationCallbackReceiver.OnBeforeSerialize() { }
    void ISerializationCallbackReceiver.OnAfterDeserialize()
    {
        // The handler is looked up by the deserialized name, so a null or unregistered name gets
        // the Null type's handler.
        m_handler = Get(m_name).m_handler;
    }

    private static PropertyType<T> Create<T>(string name, PropertyHandler<T> handler)
    {
        // The same handler object serves as both the untyped handler of the inner instance and the
        // typed handler of the wrapper.
        return new PropertyType<T>(new PropertyType(name, handler), handler);
    }
    /// <summary>
    /// The result is not registered, and Register(string, PropertyHandler) would store a separate
    /// instance without this metadata.
    /// </summary>
    public static PropertyType Create(string name, PropertyHandler handler, MetaData[] metaData)
    {
        return new PropertyType(name, handler)
        {
            m_metadata = metaData
        };
    }

    private static void Register(PropertyType type)
    {
        // Dictionary.Add throws on a duplicate name, so each built-in name can be registered only
        // once.
        m_types.Add(type.m_name, type);
    }
    
    public static void Register(string name, PropertyHandler handler)
    {
        // Adds a fresh instance with no metadata; reusing any existing name, built-in names
        // included, throws.
        m_types.Add(name, new PropertyType(name, handler));
    }

    public static PropertyType Get(string name)
    {
        if (name == null)
            return PropertyType.Null;

        // Unknown names fall back to Null rather than throwing, e.g. Get("Vector") returns
        // PropertyType.Null.
        return m_types.GetValueOrDefault(name, PropertyType.Null);
    }
}

public struct PropertyType<T>
{
    public readonly PropertyType Type;
    public readonly PropertyHandler<T> Handler;

    public PropertyType(PropertyType type, PropertyHandler<T> handler)
    {
        this.Type = type;
        this.Handler = handler;
    }

    public static implicit operator PropertyType(PropertyType<T> type)
    {
        return type.Type;
    }
    /// <summary>
    /// The handler is cast, so converting a type whose handler isn't a PropertyHandler&lt;T&gt;
    /// throws, e.g. PropertyType.Float converted to PropertyType&lt;int&gt;.
    /// </summary>
    public static implicit operator PropertyType<T>(PropertyType type)
    {
        return new PropertyType<T>(type, (PropertyHandler<T>)type.Handler);
    }
}
