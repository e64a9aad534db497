/*
 * Turns a named property or method on a Unity object type into a binder that moves values between
 * that object and a UiProperty, and caches the result. GetBinder keys its cache on object type,
 * member name and UiProperty runtime type. On a miss, CreateBinder takes the property type's
 * PropertyBinderAttribute, keeps only the accessors it accepts, and picks the matching member
 * declared nearest the object type. An empty member name binds to the object itself through
 * UiBinderSelf. UiBinder<TObject,TValue> holds the chosen accessors as typed delegates set by
 * Init, which has to run before Bind.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public abstract class UiBinder
{
    public abstract bool CanRead { get; }
    public abstract bool CanWrite { get; }
    public abstract Type ObjectType { get; }

    public abstract void Init(MethodInfo getMethod, MethodInfo setMethod);
    public abstract void Bind(UnityEngine.Object source, UiProperty uiProperty, ref int version);

    /// <summary>
    /// Returns an uninitialised UiBinder&lt;objectType,valueType&gt;, so the caller must call Init;
    /// MakeGenericType throws if objectType does not derive from UnityEngine.Object.
    /// </summary>
    public static UiBinder CreateDefault(Type objectType, Type valueType)
    {
        return (UiBinder) Activator.CreateInstance(typeof(UiBinder<,>).MakeGenericType(objectType, valueType));
    }
}

public static class UiBinderCache
{
    private struct Key : IEquatable<Key>
    {
        public Type   ObjectType;
        public string MemberName;
        public Type   UiPropertyType;

        public bool Equals(Key other)
        {
            return ObjectType == other.ObjectType && MemberName == other.MemberName && UiPropertyType == other.UiPropertyType;
        }

        public override bool Equals(object obj)
        {
            return obj is Key && Equals((Key) obj);
        }

        public override int GetHashCode()
        {
            return HashHelpers.Combine(HashHelpers.Combine(ObjectType.GetHashCode(), MemberName.GetHashCode()), UiPropertyType.GetHashCode());
        }
    }
    
    /// <summary>
    /// A resolved member with the accessors left after both the binder attribute and any
    /// UiPropertyAttribute on the member have filtered them.
    /// </summary>
    public struct Info
    {
        public MemberInfo Member;
        public MethodInfo Getter;
        public MethodInfo Setter;
        public UiPropertyAttribute Attribute;

        /// <summary>
        /// Has no member, so IsReadable is true and IsWritable false, and DisplayName gives "this";
        /// it stands for binding to the object itself.
        /// </summary>
        public static readonly Info This = new Info(null, null, null);
        
        public bool IsReadable => Getter != null || Member == null;
        public bool IsWritable => Setter != null;

        public Info(MemberInfo member)
        {
            Member = member;
            
            Attribute = null;
            Getter = null;
            Setter = null;
        }

        public Info(MemberInfo member, MethodInfo getter, MethodInfo setter)
        {
            Member = member;
            // A UiPropertyAttribute on the member can withhold either direction: an accessor is
            // dropped when the attribute exists and forbids that direction.
            Attribute = member != null ? (UiPropertyAttribute) System.Attribute.GetCustomAttribute(member, typeof(UiPropertyAttribute)) : null;
            Getter = Attribute == null || Attribute.IsReadable ? getter : null;
            Setter = Attribute == null || Attribute.IsWritable ? setter : null;
        }
        
        public string MemberName => Member != null ? Member.Name               : string.Empty;
        public string DisplayName => Attribute != null && Attribute.Name != null ? Attribute.Name : Member != null ? Member.Name : "this";
    }
    
    /// <summary>
    /// Both caches are static and never cleared, so results live for the whole domain.
    /// </summary>
    private static readonly Dictionary<Type, PropertyBinderAttribute> m_binderAttributes = new Dictionary<Type, PropertyBinderAttribute>();
    private static readonly Dictionary<Key, UiBinder> m_cache = new Dictionary<Key, UiBinder>();

    public static UiBinder GetBinder(Type objectType, string memberName, UiProperty property)
    {
        Key key;
        key.ObjectType = objectType;
        key.MemberName = memberName;
        key.UiPropertyType = property.GetType();
        if (!m_cache.TryGetValue(key, out UiBinder binder))
        {
            binder = CreateBinder(objectType, memberName, property);
            // A null binder is cached too, so a name that matched nothing returns null from the
            // cache on later calls without another reflection search.
            m_cache.Add(key, binder);
        }

        return binder;
    }

    public static PropertyBinderAttribute GetBinderAttribute(Type uiPropertyRuntimeType)
    {
        if (!m_binderAttributes.TryGetValue(uiPropertyRuntimeType, out var binderAttribute))
        {
            binderAttribute = (PropertyBinderAttribute) uiPropertyRuntimeType.GetCustomAttribute(typeof(PropertyBinderAttribute), true);
            // Property types without their own attribute share the generic binder factory.
            binderAttribute ??= PropertyBinderGenericAttribute.Instance;
            m_binderAttributes.Add(uiPropertyRuntimeType, binderAttribute);
        }

        return binderAttribute;
    }

    private static UiBinder CreateBinder(Type objectType, string memberName, UiProperty property)
    {
        Type uiPropertyType = property.GetType();
        PropertyBinderAttribute attribute = GetBinderAttribute(uiPropertyType);

        if (TryGetInfo(objectType, memberName, attribute, uiPropertyType, property.PropertyType,
            BindingFlags.Public | BindingFlags.NonPublic, out Info info))
        {
            // Member is null only for the empty-name case (Info.This), which binds the object
            // itself rather than one of its members.
            if (info.Member == null)
            {
                UiBinder selfBinder = (UiBinder) Activator.CreateInstance(typeof(UiBinderSelf<>).MakeGenericType(property.PropertyType));
                selfBinder.Init(null, null);
                return selfBinder;
            }
                
            return attribute.CreateBinder(uiPropertyType, property.PropertyType, info.Getter, info.Setter);
        }

        return null;
    }

    public static MemberInfo[] GetCandidateMembers(Type objectType, string memberName, BindingFlags flags)
    {
        // Instance is always added, so static members are never candidates; overloads with the
        // same name all come back.
        return objectType.GetMember(memberName, MemberTypes.Property | MemberTypes.Method, flags | BindingFlags.Instance);
    }

    public static bool TryGetInfo(Type objectType, string memberName, PropertyBinderAttribute attribute, Type propertyType, Type propertyValueType, BindingFlags flags, out Info info)
    {
        if (memberName == string.Empty)
        {
            info = Info.This;
            return true;
        }
        
        MemberInfo[] candidateMembers = GetCandidateMembers(objectType, memberName, flags);
        info = new Info();
        float minDepth = Single.MaxValue;
        
        foreach (MemberInfo memberInfo in candidateMembers)
        {
            // Depth counts base-class steps to the declaring type, and a method adds 0.5. A
            // property on the type itself (0) beats a method there (0.5), which beats a property
            // on the base class (1); ties keep the first member found because the test is strict.
            float depth = GetDepth(objectType, memberInfo) + (memberInfo.MemberType == MemberTypes.Method ? 0.5f : 0f);
            if (depth < minDepth && TryGetInfo(memberInfo, attribute, propertyType, propertyValueType, out Info candidate))
            {
                minDepth = depth;
                info = candidate;
            }
        }

        // True exactly when some candidate was accepted, because minDepth only drops below
        // MaxValue on acceptance.
        return minDepth < Single.MaxValue;
    }

    public static bool TryGetInfo(MemberInfo member, PropertyBinderAttribute factory, Type propertyType, Type propertyValueType, out Info info)
    {
        if (TryGetMethods(member, out MethodInfo getter, out MethodInfo setter))
        {
            if (TryGetInfo(member, getter, setter, factory, propertyType, propertyValueType, out info))
            {
                return true;
            }
        }

        info = new Info();
        return false;
    }

    public static bool TryGetInfo(MemberInfo member, MethodInfo getter, MethodInfo setter, PropertyBinderAttribute factory, Type propertyType, Type propertyValueType, out Info info)
    {
        // CanBind reports which directions suit this UiProperty type and value type; accessors
        // without their flag are dropped.
        PropertyBindingFlags compatibility = factory.CanBind(propertyType, propertyValueType, getter, setter);
        if ((compatibility & PropertyBindingFlags.Getter) == 0)
        {
            getter = null;
        }

        if ((compatibility & PropertyBindingFlags.Setter) == 0)
        {
            setter = null;
        }

        info = new Info(member, getter, setter);
        // This checks the accessors before Info applies the member's UiPropertyAttribute, so it
        // can return true for an Info left with no accessors.
        return getter != null || setter != null;
    }

    public static bool TryGetMethods(MemberInfo member, out MethodInfo getter, out MethodInfo setter)
    {
        getter = null;
        setter = null;

        if (member.MemberType == MemberTypes.Property)
        {
            var property = (PropertyInfo) member;
            ParameterInfo[] indexParameters = property.GetIndexParameters();
            // Indexers are skipped because a binder calls the accessor with no index.
            if (indexParameters == null || indexParameters.Length == 0)
            {
                getter = property.GetGetMethod(true);
                setter = property.GetSetMethod(true);
            }
        }
        else if (member.MemberType == MemberTypes.Method)
        {
            var method = (MethodInfo) member;
            // A void method becomes a setter whether it takes no argument or one. A non-void
            // method becomes a getter only if it takes no arguments. Any other method yields
            // nothing.
            if (method.ReturnType == typeof(void))
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length == 0)
                {
                    setter = method;
                }
                else if (parameters.Length == 1)
                {
                    setter = method;
                }
            }
            else
            {
                if (method.GetParameters().Length == 0)
                {
                    getter = method;
                }
            }
        }
        
        return getter != null || setter != null;
    }

    private static int GetDepth(Type objectType, MemberInfo member)
    {
        var result = 0;

        // For example, from a derived type to a member declared on its direct base, the loop runs
        // once and gives 1. If the declaring type is never reached, the count is the full chain
        // length.
        while (objectType != null && objectType != member.DeclaringType)
        {
            objectType = objectType.BaseType;
            result++;
        }
        
        return result;
    }
}

public abstract class UiBinder<TValue> : UiBinder
{
    public abstract TValue GetValue(UnityEngine.Object source);
    public abstract void SetValue(UnityEngine.Object source, TValue value);
}

public class UiBinder<TObject, TValue> : UiBinder<TValue>
    where TObject : UnityEngine.Object
{
    private Func<TObject, TValue> m_getter;
    private Action<TObject, TValue> m_setter;

    public override bool     CanRead    => m_getter != null;
    public override bool     CanWrite   => m_setter != null;
        
    public override Type ObjectType =>  typeof(TObject);

    public override void Init(MethodInfo getMethod, MethodInfo setMethod)
    {
        // Each call replaces both delegates; a null MethodInfo leaves that direction disabled.
        m_getter = getMethod != null ? getMethod.ToDelegate<Func<TObject, TValue>>() : null;
        m_setter = setMethod != null ? setMethod.ToDelegate<Action<TObject, TValue>>() : null;
    }

    /// <summary>
    /// Writes come before reads, so the value read back reflects the one just written. The caller
    /// keeps version across calls: with version 3 and OutputVersion 4 the setter runs and version
    /// becomes 4, and the next call with 4 skips the write. The getter runs on every call.
    /// </summary>
    public override void Bind(UnityEngine.Object source, UiProperty uiProperty, ref int version)
    {
        // This throws InvalidCastException if the UiProperty's value type is not TValue.
        UiProperty<TValue> property = (UiProperty<TValue>) uiProperty;
        if (property.IsWritable && m_setter != null)
        {
            if (property.OutputVersion != version)
            {
                version = property.OutputVersion;
                m_setter.Invoke((TObject) source, property.OutputValue);
            }
        }

        if (property.IsReadable && m_getter != null)
        {
            property.Bind(m_getter.Invoke((TObject) source));
        }
    }

    public sealed override TValue GetValue(UnityEngine.Object source)
    {
        // Returns default(TValue) when there is no getter.
        return m_getter == null ? default : m_getter.Invoke((TObject) source);
    }

    public sealed override void SetValue(UnityEngine.Object source, TValue value)
    {
        // Does nothing when there is no setter.
        m_setter?.Invoke((TObject) source, value);
    }
}
