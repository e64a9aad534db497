namespace Rock.Collections
{
    /// <summary>
    /// How a value is compared against a threshold (serialized: keep the order).
    /// </summary>
    public enum ComparisonType
    {
        Equal,
        NotEqual,
        Greater,
        Less,
        GreaterOrEqual,
        LessOrEqual,
    }
}
