/*
 * The generic core of the UI property system. UiProperty<T> holds an input value, set by Bind and
 * shown by UpdateDisplay, and an output value, set by SetOutputValue, and each has its own version
 * counter. Callers poll OutputVersion to notice changes made in the UI. The extension methods wrap
 * that polling and accept a null property: ReadSafe delivers each new output value once, and
 * SyncSafe reads first and then binds the current source value.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Rock.Unity;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
public class UiPropertyAttribute : Attribute
{
    public string Name;
    public UiPropertyFlags Flags;

    public bool IsReadable
    {
        get
        {
            return (Flags & UiPropertyFlags.Readable) != 0;
        }
    }

    public bool IsWritable
    {
        get
        {
            return (Flags & UiPropertyFlags.Writeable) != 0;
        }
    }

    /// <summary>
    /// With no arguments the attribute has no explicit name and marks the member both readable and
    /// writable.
    /// </summary>
    public UiPropertyAttribute() : this(null, UiPropertyFlags.ReadableWritable) { }
    public UiPropertyAttribute(UiPropertyFlags flags) : this(null, flags) { }
    public UiPropertyAttribute(string name) : this(name, UiPropertyFlags.ReadableWritable) { }
    public UiPropertyAttribute(string name, UiPropertyFlags flags)
    {
        Name = name;
        Flags = flags;
    }
}

// Indicates whether you can get, set, or both get and set a property
[Flags]
public enum UiPropertyFlags
{
    None = 0,
    Readable = 0x01,
    Writeable = 0x02,
    ReadableWritable = Readable | Writeable
}

public abstract class UiProperty<T> : UiProperty
{
    protected T m_value;
    protected T m_outputValue;

    public sealed override Type PropertyType
    {
        get
        {
            return typeof(T);
        }
    }

    [Display(18)]
    public T Value
    {
        get
        {
            return m_value;
        }
    }

    [Display(27)]
    public T OutputValue
    {
        get
        {
            return m_outputValue;
        }
    }

    /// <summary>
    /// Returns true only when a readable property receives a value unequal to its current one.
    /// Version then increments and the display updates at once if the component is active; inactive
    /// properties catch up in OnEnable.
    /// </summary>
    public virtual bool Bind(T value)
    {
        if (!IsReadable)
        {
            Debug.LogWarningFormat("Trying to bind value {0} to property {1} which is not readable", value, this);
        }
        else if (!Equals(ref m_value, ref value))
        {
            m_value = value;
            ++Version;

            if (isActiveAndEnabled)
                UpdateDisplay();

            return true;
        }
        return false;
    }

    /// <summary>
    /// Unlike Bind there is no equality check, so writing the same value twice raises OutputVersion
    /// twice and each write reaches readers.
    /// </summary>
    public virtual void SetOutputValue(T value)
    {
        if (IsWritable)
        {
            m_outputValue = value;
            ++OutputVersion;
        }
        else
        {
            Debug.LogWarningFormat("Trying to set output value {0} to property {1} which is not writable", value, this);
        }
    }

    protected abstract bool Equals(ref T value, ref T otherValue);
    protected abstract void UpdateDisplay();

    protected virtual void OnEnable()
    {
        UpdateDisplay();
    }

    /// <summary>
    /// Start raises Version even without a Bind. A watcher whose stored version starts at 0, such
    /// as UiFormatter, therefore sees the property once it has started.
    /// </summary>
    protected virtual void Start()
    {
        ++Version;
        UpdateDisplay();
    }
}

public abstract class UiPropertyClass<T> : UiProperty<T> where T : class
{
    protected sealed override bool Equals(ref T value, ref T otherValue)
    {
        // Reference-equal values, including two nulls, are equal. Otherwise the left value's
        // Equals decides, and a null left value with a non-null right is unequal.
        return value == otherValue || (value != null && value.Equals(otherValue));
    }
}

public static class UiPropertyExtensions
{
    public static void BindSafe<T>(this UiProperty<T> property, T value)
    {
        if (property != null)
            property.Bind(value);
    }

    public static bool ReadSafe<T>(this UiProperty<T> property, ref int version, System.Action<T> changedCallback)
    {
        // version is the caller's last seen OutputVersion. For example, with stored 3 and
        // OutputVersion 4, the callback gets OutputValue, the stored value becomes 4, and the next
        // call returns false.
        if (property != null && property.OutputVersion != version)
        {
            version = property.OutputVersion;
            changedCallback(property.OutputValue);
            return true;
        }
        return false;
    }

    public static bool ReadSafe<T, TContext>(this UiProperty<T> property, TContext context, ref int version, System.Action<Data<TContext, T>> changedCallback)
    {
        if (property != null && property.OutputVersion != version)
        {
            version = property.OutputVersion;
            Data<TContext, T> data;
            data.Context = context;
            data.Value = property.OutputValue;
            changedCallback(data);
            return true;
        }
        return false;
    }

    public static bool SyncSafe<T>(this UiProperty<T> property, T newValue, ref int version, System.Action<T> changedCallback)
    {
        // Reading before binding delivers any value the UI wrote out before newValue is bound for
        // display.
        bool result = property.ReadSafe(ref version, changedCallback);
        property.BindSafe(newValue);
        return result;
    }

    public static bool SyncSafe<T, TContext>(this UiProperty<T> property, T newValue, TContext context, ref int version, System.Action<Data<TContext, T>> changedCallback)
    {
        bool result = property.ReadSafe(context, ref version, changedCallback);
        property.BindSafe(newValue);
        return result;
    }

    /// <summary>
    /// Lets one callback receive a caller-supplied context together with the output value.
    /// </summary>
    public struct Data<TContext, T>
    {
        public TContext Context;
        public T Value;
    }
}
