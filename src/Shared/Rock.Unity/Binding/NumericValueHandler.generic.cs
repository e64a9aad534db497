/*
 * Typed handler that holds the two conversion delegates given at construction. ToNumeric and
 * FromNumeric only invoke them, so the base class table decides each type's conversions.
 */
using System;

/// <summary>Converts <typeparamref name="TValue" /> to and from <see cref="NumericValue" />.</summary>
public sealed class NumericValueHandler<TValue> : NumericValueHandler
    where TValue : struct, IConvertible
{
    private readonly Func<TValue, NumericValue> m_toNumeric;
    private readonly Func<NumericValue, TValue> m_fromNumeric;

    public NumericValueHandler(Func<TValue, NumericValue> toNumeric, Func<NumericValue, TValue> fromNumeric)
    {
        m_toNumeric = toNumeric;
        m_fromNumeric = fromNumeric;
    }

    public NumericValue ToNumeric(TValue value)
    {
        return m_toNumeric(value);
    }

    public TValue FromNumeric(NumericValue value)
    {
        return m_fromNumeric(value);
    }
}
