using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

/// <summary>
/// Reflection helpers for types.
/// </summary>
public static partial class TypeExtensions
{
    private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    private const BindingFlags AnyStatic = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// True when a value of type can be assigned to T.
    /// </summary>
    public static bool Is<T>(this Type type)
    {
        return typeof(T).IsAssignableFrom(type);
    }

    /// <summary>
    /// True when a value of type can be assigned to baseType.
    /// </summary>
    public static bool Is(this Type type, Type baseType)
    {
        return baseType.IsAssignableFrom(type);
    }

    /// <summary>
    /// Open-instance delegate to a (possibly non-public) instance method; the delegate's first parameter is the instance.
    /// </summary>
    public static TDelegate GetInstanceMethod<TDelegate>(this Type type, string name) where TDelegate : class
    {
        var parameters = GetDelegateParameterTypes(typeof(TDelegate));
        if (parameters.Length == 0)
        {
            throw new ArgumentException($"{typeof(TDelegate).Name} needs the instance as its first parameter");
        }
        var methodParameters = new Type[parameters.Length - 1];
        Array.Copy(parameters, 1, methodParameters, 0, methodParameters.Length);

        var method = type.GetMethod(name, AnyInstance, null, methodParameters, null);
        if (method == null)
        {
            throw new MissingMethodException(type.FullName, name);
        }
        return (TDelegate)(object)Delegate.CreateDelegate(typeof(TDelegate), null, method);
    }

    /// <summary>
    /// Delegate to a (possibly non-public) static method with the delegate's parameter types; a value-type result is converted as needed.
    /// </summary>
    public static TDelegate GetStaticMethod<TDelegate>(this Type type, string name) where TDelegate : class
    {
        var invoke = typeof(TDelegate).GetMethod("Invoke");
        var parameters = GetDelegateParameterTypes(typeof(TDelegate));

        var method = type.GetMethod(name, AnyStatic, null, parameters, null);
        if (method == null)
        {
            throw new MissingMethodException(type.FullName, name);
        }

        if (method.ReturnType == invoke.ReturnType)
        {
            var exact = Delegate.CreateDelegate(typeof(TDelegate), method, false);
            if (exact != null)
            {
                return (TDelegate)(object)exact;
            }
        }

        var lambdaParameters = new ParameterExpression[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            lambdaParameters[i] = Expression.Parameter(parameters[i], "p" + i);
        }
        Expression body = Expression.Call(method, lambdaParameters);
        if (invoke.ReturnType != typeof(void))
        {
            body = Convert(body, invoke.ReturnType);
        }
        return Expression.Lambda<TDelegate>(body, lambdaParameters).Compile();
    }

    /// <summary>
    /// Public and non-public instance fields of the type; with includeBase also those declared by its base types.
    /// </summary>
    public static FieldInfo[] GetInstanceFields(this Type type, bool includeBase)
    {
        var fields = new List<FieldInfo>(type.GetFields(AnyInstance | BindingFlags.DeclaredOnly));
        if (includeBase)
        {
            for (var baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
            {
                fields.AddRange(baseType.GetFields(AnyInstance | BindingFlags.DeclaredOnly));
            }
        }
        return fields.ToArray();
    }

    /// <summary>
    /// Public or non-public instance property of the type, null if absent.
    /// </summary>
    public static PropertyInfo GetInstanceProperty(this Type type, string name)
    {
        return type.GetProperty(name, AnyInstance);
    }

    /// <summary>
    /// Type of a field or property, or return type of a method.
    /// </summary>
    public static Type GetReturnType(this MemberInfo member)
    {
        switch (member)
        {
            case FieldInfo field:
                return field.FieldType;
            case PropertyInfo property:
                return property.PropertyType;
            case MethodInfo method:
                return method.ReturnType;
            default:
                throw new ArgumentException("Member has no return type: " + member, nameof(member));
        }
    }

    private static Type[] GetDelegateParameterTypes(Type delegateType)
    {
        var parameters = delegateType.GetMethod("Invoke").GetParameters();
        var types = new Type[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            types[i] = parameters[i].ParameterType;
        }
        return types;
    }

    private static Expression Convert(Expression expression, Type type)
    {
        return expression.Type == type ? expression : Expression.Convert(expression, type);
    }
}
