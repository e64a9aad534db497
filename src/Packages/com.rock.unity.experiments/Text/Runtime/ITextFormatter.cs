using System;

namespace Rock.Text
{
    /// <summary>Writes values as text; implemented through <see cref="ITextFormatter{T}" />.</summary>
    public interface ITextFormatter
    {
        /// <summary>The T of the first implemented ITextFormatter&lt;T&gt; that valueType is assignable to, else null.</summary>
        Type GetFormattedType(Type valueType)
        {
            foreach (Type implemented in GetType().GetInterfaces())
            {
                if (implemented.IsGenericType && implemented.GetGenericTypeDefinition() == typeof(ITextFormatter<>))
                {
                    Type formattedType = implemented.GetGenericArguments()[0];
                    if (formattedType.IsAssignableFrom(valueType))
                        return formattedType;
                }
            }

            return null;
        }
    }
}
