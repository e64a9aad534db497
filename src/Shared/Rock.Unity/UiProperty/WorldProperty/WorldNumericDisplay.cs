using System.Runtime.CompilerServices;

using UnityEngine;

using TMPro;
using Rock;

[ReadOnlyUiProperty]
public class WorldNumericDisplay : NumericUiProperty
{
    #region Configuration

    [Tooltip("Format of the text displayed, use {0} for float, {0:0.} for int.")]
    public string TextFormat = "{0}";

    [Tooltip("Format when value is negative, when empty TextFormat is used")]
    public string NegativeFormat = "";

    [Tooltip("Text used when value is zero, when empty TextFormat is used")]
    public string Zero = "";

    [Tooltip("Symbol when value is positive infinity.")]
    public string PositiveInfinity = "∞";

    [Tooltip("Symbol when value is negative infinity.")]
    public string NegativeInfinity = "-∞";

    [Tooltip("Symbol when value is NaN.")]
    public string NaN = "-";

    [Tooltip("Text which will display the value.")]
    public TMP_Text Text;

    [Tooltip("Use integers, performance optimization to reduce number of changes")]
    public bool Integer;

    #endregion

    public override bool Bind(NumericValue value)
    {
        if (Integer)
            value = value.AsInt;
        return base.Bind(value);
    }

    protected override void UpdateDisplay()
    {
        SetText();
    }

    /// <summary>
    /// Sets the text of the TextMeshPro of the element based on current value and several properties.
    /// 
    /// This method firstly resolves some stuff to be displayed properly.
    /// </summary>
    private void SetText()
    {
        // NaN (it is not a number, should not be displayed as number)
        if (this.Value.IsNaN && !string.IsNullOrEmpty(NaN))
        {
            Text.SetTextFormat(TextFormat, NaN);
            return;
        }

        // plus infinity
        if (this.Value.IsPositiveInfinity && !string.IsNullOrEmpty(PositiveInfinity))
        {
            Text.SetTextFormat(TextFormat, PositiveInfinity);
            return;
        }

        // minus infinity
        if (this.Value.IsNegativeInfinity && !string.IsNullOrEmpty(NegativeInfinity))
        {
            Text.SetTextFormat(TextFormat, NegativeInfinity);
            return;
        }
        // negative format (only for negative numbers)
        if (!string.IsNullOrEmpty(NegativeFormat))
        {
            if (this.Value.IsNegative)
            {
                Text.SetTextFormat(NegativeFormat, this.Value.AbsoluteValue);
                return;
            }
        }
        // zero format (only for zero value)
        if (!string.IsNullOrEmpty(Zero))
        {
            if (this.Value.IsZero)
            {
                Text.SetTextValue(Zero);
                return;
            }
        }

        // no matches, print the number normally        
        Text.SetTextFormat(TextFormat, this.Value);
    }
}
