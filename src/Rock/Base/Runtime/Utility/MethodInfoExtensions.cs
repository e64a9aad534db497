using System;
using System.Linq.Expressions;
using System.Reflection;

/// <summary>
/// Delegates from reflected methods.
/// </summary>
public static partial class MethodInfoExtensions
{
    /// <summary>
    /// Delegate to the method; for an instance method the delegate's first parameter is the instance (open instance).
    /// </summary>
    public static TDelegate ToDelegate<TDelegate>(this MethodInfo method) where TDelegate : class
    {
        return (TDelegate)(object)Delegate.CreateDelegate(typeof(TDelegate), method);
    }

    /// <summary>
    /// Type of the method's parameter at index.
    /// </summary>
    public static Type GetParameterType(this MethodInfo method, int index)
    {
        return method.GetParameters()[index].ParameterType;
    }

    /// <summary>
    /// Types of the method's parameters.
    /// </summary>
    public static Type[] GetParameterTypes(this MethodInfo method)
    {
        ParameterInfo[] parameters = method.GetParameters();
        var types = new Type[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            types[i] = parameters[i].ParameterType;
        }
        return types;
    }

    /// <summary>
    /// Open-instance getter and setter delegates of the property (each null when the property lacks that accessor).
    /// </summary>
    public static Accessor<T, TMember> ToAccessor<T, TMember>(this PropertyInfo property)
    {
        MethodInfo getter = property.GetGetMethod(true);
        MethodInfo setter = property.GetSetMethod(true);
        return new Accessor<T, TMember>(
            getter != null ? getter.ToDelegate<Func<T, TMember>>() : null,
            setter != null ? setter.ToDelegate<Action<T, TMember>>() : null);
    }

    /// <summary>
    /// Getter that calls the parameterless instance method on a boxed (or reference) instance.
    /// </summary>
    public static Func<TObject, TResult> ToGetterBoxed<TObject, TResult>(this MethodInfo method)
    {
        var instance = Expression.Parameter(typeof(TObject), "instance");
        Expression target = instance;
        if (target.Type != method.DeclaringType)
        {
            target = Expression.Convert(target, method.DeclaringType);
        }
        Expression body = Expression.Call(target, method);
        if (body.Type != typeof(TResult))
        {
            body = Expression.Convert(body, typeof(TResult));
        }
        return Expression.Lambda<Func<TObject, TResult>>(body, instance).Compile();
    }
}
