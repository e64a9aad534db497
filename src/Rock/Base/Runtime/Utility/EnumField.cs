using System;

/// <summary>
/// Helpers over the named members of enums.
/// </summary>
public static class EnumField
{
    /// <summary>
    /// A table indexed by the (non-negative) values of TFrom that holds the TTo member of the same name,
    /// or default where TTo has no such member.
    /// </summary>
    public static TTo[] CreateCrossIndexTableSafe<TFrom, TTo>() where TFrom : struct, Enum where TTo : struct, Enum
    {
        var names = Enum.GetNames(typeof(TFrom));
        var indices = new long[names.Length];
        long maxIndex = -1;
        for (int i = 0; i < names.Length; i++)
        {
            var value = (TFrom)Enum.Parse(typeof(TFrom), names[i]);
            indices[i] = Convert.ToInt64(value);
            maxIndex = Math.Max(maxIndex, indices[i]);
        }

        var table = new TTo[maxIndex + 1];
        for (int i = 0; i < names.Length; i++)
        {
            if (indices[i] >= 0 && Enum.IsDefined(typeof(TTo), names[i]))
            {
                table[indices[i]] = (TTo)Enum.Parse(typeof(TTo), names[i]);
            }
        }
        return table;
    }
}
