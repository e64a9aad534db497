using System;
using UnityEngine.InputSystem.Utilities;

public static partial class InputSystemExtensions
{
    /// <summary>
    /// Retrieves the parameter with the specified name or, if the parameter does not exist, returns the default value.
    /// </summary>
    /// <param name="parameter"> The parameter to retrieve the value from. </param>
    /// <param name="fieldName"> The name of the parameter. </param>
    /// <param name="defaultValue"> The default value if the parameter does not exist. </param>
    public static PrimitiveValue GetValueOrDefault(this NameAndParameters parameter, string fieldName, PrimitiveValue defaultValue = default) => parameter.TryGetValue(fieldName, out var value) ? value : defaultValue;

    /// <summary>
    /// Attempts to retrieve the parameter with the specified name.
    /// </summary>
    /// <param name="parameter"> The parameter to retrieve the value from. </param>
    /// <param name="fieldName"> The name of the parameter. </param>
    /// <param name="value"> The value of the parameter if it exists. </param>
    /// <returns> True if the parameter exists, otherwise false. </returns>
    public static bool TryGetValue(this NameAndParameters parameter, string fieldName, out PrimitiveValue value)
    {
        foreach (var param in parameter.parameters)
        {
            if (param.name.Equals(fieldName, StringComparison.OrdinalIgnoreCase))
            {
                value = param.value;
                return true;
            }
        }

        value = default;
        return false;
    }
}
