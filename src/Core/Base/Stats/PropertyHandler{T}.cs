/*
 * Adapts a handler of typed T values to the untyped object API of its base, and converts storage
 * between handlers by passing the value through T whenever the other handler implements
 * IPropertyConverter<T> for the same T.
 */
using UnityEngine;
using UnityEngine.Networking;

/// <inheritdoc/>
/// <typeparam name="T">Type of the runtime objects.</typeparam>
public abstract class PropertyHandler<T> : PropertyHandler, IPropertyConverter<T>
{
    public sealed override System.Type RuntimeType => typeof(T);

    public sealed override object GetObject(in PropertyStorage storage)
    {
        return GetValue(storage);
    }

    public sealed override void SetObject(object value, out PropertyStorage storage)
    {
        // A value that is not a T makes this cast throw.
        SetValue((T)value, out storage);
    }

    public abstract T GetValue(in PropertyStorage storage);
    public abstract void SetValue(T value, out PropertyStorage storage);

    protected sealed override bool TryConvertTo(ref PropertyStorage storage, PropertyHandler targetType)
    {
        if (targetType is IPropertyConverter<T> targetConv)
        {
            // Reads the storage as T with this handler, then lets the target overwrite the same
            // storage in its own layout.
            targetConv.SetValue(GetValue(storage), out storage);
            return true;
        }
        else
            return false;
    }

    protected sealed override bool TryConvertFrom(ref PropertyStorage storage, PropertyHandler sourceType)
    {
        if (sourceType is IPropertyConverter<T> sourceConv)
        {
            this.SetValue(sourceConv.GetValue(storage), out storage);
            return true;
        }
        else
            return false;
    }
}
