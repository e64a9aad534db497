/// <summary>Options for writing a single value as text.</summary>
public struct FormatArgs
{
    /// <summary>Most decimals written for floating point values.</summary>
    public int DecimalPlaces;
}
