using UnityEngine;
using TMPro;
using Rock;
using Rock.Unity;

/// <summary>
/// This script sets UI progress bar perforamnce based on the value of numeric game property it is bound to.
/// </summary>
[ReadOnlyUiProperty]
[SelectionBase]
public class WorldProgressBar : NumericUiProperty, ILocalizable
{
    #region Inspector Fields

    /// <summary>
    /// Text which displays the progress value
    /// </summary>
    public TextMeshPro Text;
    public string TextFormat = "{0:0} %";
    public float TextValueMultiplier = 100;

    /// <summary>
    /// Progress bar graphics aka fill
    /// </summary>
    public GameObject Bar;

    /// <summary>
    /// Minimum progress value, this value represents empty progress bar
    /// </summary>
    [Tooltip("Minimum progress value, this value represents empty progress bar")]
    public float EmptyValue = 0;

    /// <summary>
    /// Maximum progress value, this value represents full progress bar
    /// </summary>
    [Tooltip("Maximum progress value, this value represents full progress bar")]
    public float FullValue = 1;

    [Tooltip("Explicit text used for empty value, leave empty to use TextFormat")]
    public LocalizedString EmptyText = LocalizedString.Empty;

    [Tooltip("Explicit text used for full value, leave empty to use TextFormat")]
    public LocalizedString FullText = LocalizedString.Empty;

    #endregion

    #region NumericUiProperty Implementation properties

    /// <summary>
    /// InverseLerp clamps to 0..1. For example, Empty 10, Full 30 and value 25 give 0.75.
    /// </summary>
    public float NormalizedValue =>
        Mathf.InverseLerp(EmptyValue, FullValue, Value.AsFloat);

    #endregion

    private void Awake() =>
        LocalizationManager.Localize(this);

    public override bool Bind(NumericValue value)
    {
        // NaN becomes 0 so the normalized value and the bar scale never turn NaN.
        if (value.IsNaN)
            value = 0f;
        return base.Bind(value);
    }

    /// <summary>
    /// Preview of progress bar in edit mode
    /// </summary>
    [Slider(0f, 1f)]
    public float Preview
    {
        get => NormalizedValue;
        // Maps the slider's 0..1 back into the EmptyValue..FullValue range. For example, 0.5 with
        // Empty 10 and Full 30 binds 20.
        set => Bind(Mathf.Lerp(EmptyValue, FullValue, value));
    }

    protected override void UpdateDisplay()
    {
        var p = NormalizedValue;

        if (Bar != null)
            Bar.transform.SetScaleZ(p);

        if (Text != null)
        {
            // The exact comparisons work because clamping turns any out-of-range value into
            // exactly 0 or 1.
            if (p == 0f && !string.IsNullOrEmpty(EmptyText))
            {
                Text.SetTextValue(EmptyText);
            }
            else if (p == 1f && !string.IsNullOrEmpty(FullText))
            {
                Text.SetTextValue(FullText);
            }
            else
            {
                // The normalized value is formatted, not the raw one. For example, 0.42 times 100
                // shows "42 %".
                Text.SetTextFormat(TextFormat, p * TextValueMultiplier);
            }
        }
    }
    #region ILocalizable Implementation

    void ILocalizable.Localize(LocalizationProcessor handler)
    {
        handler.Process(ref EmptyText);
        handler.Process(ref FullText);
    }

    #endregion
}
