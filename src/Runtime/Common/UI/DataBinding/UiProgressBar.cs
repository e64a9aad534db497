/*
 * A read-only numeric property that maps its value from EmptyValue..FullValue to 0..1 and shows
 * that fraction on an optional slider, fill image and text. NaN is bound as 0. The text uses
 * explicit localized labels at exactly 0 or 1 when they are set, and otherwise shows the fraction
 * times TextValueMultiplier through TextFormat.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Text = TMPro.TMP_Text;
using Rock.Unity;

[ReadOnlyUiProperty]
[SelectionBase]
public class UiProgressBar : NumericUiProperty, ILocalizable
{
    public Text Text;
    public Slider Bar;
    public Image FillImage;
    public string TextFormat = "{0:0} %";
    public float TextValueMultiplier = 100;
    [Tooltip("Minimum progress value, this value represents empty progress bar")]
    public float EmptyValue = 0;
    [Tooltip("Maximum progress value, this value represents full progress bar")]
    public float FullValue = 1;
    [Tooltip("Explicit text used for empty value, leave empty to use TextFormat")]
    public LocalizedString EmptyText = LocalizedString.Empty;
    [Tooltip("Explicit text used for full value, leave empty to use TextFormat")]
    public LocalizedString FullText = LocalizedString.Empty;

    public float NormalizedValue
    {
        get
        {
            // InverseLerp clamps to 0..1, so values outside the range show as empty or full. For
            // example, range 0..200 with value 50 gives 0.25.
            return Mathf.InverseLerp(EmptyValue, FullValue, Value.AsFloat);
        }
    }

    [Slider(0, 1)]
    public float Preview
    {
        get
        {
            return NormalizedValue;
        }
        set
        {
            // Converts a 0..1 slider position back into the value range and binds it. For example,
            // 0.5 with range 0..200 binds 100.
            Bind(Mathf.Lerp(EmptyValue, FullValue, value));
        }
    }

    void Awake()
    {
        LocalizationManager.Localize(this);
    }

    public override bool Bind(NumericValue value)
    {
        if (value.IsNaN)
            return base.Bind(0f);
        return base.Bind(value);
    }

    protected override void UpdateDisplay()
    {
        float normalizedValue = NormalizedValue;

        if (Bar != null)
            Bar.normalizedValue = normalizedValue;

        if (FillImage != null)
            FillImage.fillAmount = normalizedValue;

        if (Text != null)
        {
            // Exact comparison works because the value at either end of the range, or clamped past
            // it, maps to exactly 0 or 1.
            if (normalizedValue == 0f && !string.IsNullOrEmpty(EmptyText))
            {
                Text.SetTextValue(EmptyText);
                return;
            }
            if (normalizedValue == 1f && !string.IsNullOrEmpty(FullText))
            {
                Text.SetTextValue(FullText);
                return;
            }

            // With the default multiplier, a fraction of 0.42 passes 42 to TextFormat.
            Text.SetTextFormat(TextFormat, normalizedValue * TextValueMultiplier);
        }
    }

    void ILocalizable.Localize(LocalizationProcessor handler)
    {
        handler.Process(ref EmptyText);
        handler.Process(ref FullText);
    }
}
