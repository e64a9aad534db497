using System;
using System.Collections.Generic;

/// <summary>
/// An array with one slot per value of an enum, indexed by the enum value.
/// </summary>
public class EnumArray<TEnum, TValue> where TEnum : struct, IConvertible
{
    private static readonly Dictionary<TEnum, int> s_indices = CreateIndices();

    private readonly TValue[] m_values;

    public EnumArray()
    {
        m_values = new TValue[s_indices.Count];
    }

    public TValue this[TEnum key]
    {
        get { return m_values[s_indices[key]]; }
        set { m_values[s_indices[key]] = value; }
    }

    private static Dictionary<TEnum, int> CreateIndices()
    {
        var indices = new Dictionary<TEnum, int>();
        foreach (TEnum value in Enum.GetValues(typeof(TEnum)))
        {
            if (!indices.ContainsKey(value))
            {
                indices.Add(value, indices.Count);
            }
        }
        return indices;
    }
}
