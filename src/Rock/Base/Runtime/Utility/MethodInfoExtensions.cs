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
