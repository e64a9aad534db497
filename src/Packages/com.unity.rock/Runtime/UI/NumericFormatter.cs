/*
 * Turns a bound numeric value into display text. When Integer is set, the value goes through AsInt
 * before binding. Null, NaN and the two infinities report a String type code and render as the
 * configurable symbols. All other values use the base type code and formatting.
 */
using System;
using UnityEngine;

/// <summary>
///     Formats numerical value into text.
/// </summary>
[ReadOnlyUiProperty]
public class NumericFormatter : NumericUiProperty
{
    [Tooltip("Use integers, performance optimization to reduce number of changes")]
    public bool Integer;

    [Tooltip("Symbol when value is null.")]
    public string Null = "0";

    [Tooltip("Symbol when value is NaN.")]
    public string NaN = "-";

    [Tooltip("Symbol when value is positive infinity.")]
    public string PositiveInfinity = "∞";

    [Tooltip("Symbol when value is negative infinity.")]
    public string NegativeInfinity = "-∞";

    public override bool Bind(NumericValue value)
    {
        if (Integer)
            value = value.AsInt;
        return base.Bind(value);
    }

    protected override void UpdateDisplay()
    {
    }

    public override TypeCode GetTypeCode()
    {
        // Returns String for exactly the four cases that ToString replaces with symbol text, so
        // the type code always matches what ToString gives back.
        if (Value.IsNull || Value.IsNaN || Value.IsPositiveInfinity || Value.IsNegativeInfinity)
            return TypeCode.String;

        return base.GetTypeCode();
    }

    public override string ToString(IFormatProvider provider)
    {
        // Null is tested first, so a null value always yields the Null symbol, whatever the other
        // flags report.
        if (Value.IsNull)
            return Null;
        if (Value.IsNaN)
            return NaN;
        if (Value.IsPositiveInfinity)
            return PositiveInfinity;
        if (Value.IsNegativeInfinity)
            return NegativeInfinity;
        return base.ToString(provider);
    }
}
