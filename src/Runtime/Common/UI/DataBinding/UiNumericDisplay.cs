/*
 * A read-only numeric property that shows its bound value in a TMP text through a localized format
 * string. Binding can reduce the value to an int first, which cuts down the number of changes. NaN
 * and both infinities are replaced by configurable symbols, each passed through the same format.
 */
using TMPro;
using UnityEngine;
using Text = TMPro.TMP_Text;

[ReadOnlyUiProperty]
public class UiNumericDisplay : NumericUiProperty, ILocalizable
{
    [SerializeField, Tooltip("Format of the text displayed, use {0} for float, {0:0.} for int.")]
    private LocalizedString m_textFormat = "{0}";
    [SerializeField, Tooltip("Text which will display the value.")]
    private Text m_text;
    [Tooltip("Symbol when value is positive infinity.")]
    public string PositiveInfinity = "∞";
    [Tooltip("Symbol when value is negative infinity.")]
    public string NegativeInfinity = "-∞";
    [Tooltip("Symbol when value is NaN.")]
    public string NaN = "-";
    [Tooltip("Use integers, performance optimization to reduce number of changes")]
    public bool Integer = false;

    public Text Text
    {
        get
        {
            return m_text;
        }
    }

    public string TextFormat
    {
        get
        {
            return m_textFormat.Text;
        }
    }

    void Reset()
    {
        m_text = GetComponent<Text>();
    }

    void Awake()
    {
        LocalizationManager.Localize(this);
    }

    public override bool Bind(NumericValue value)
    {
        // With Integer set, values that share the same AsInt result compare equal, so Version and
        // the text change less often.
        return Integer ? base.Bind(value.AsInt) : base.Bind(value);
    }

    protected override void UpdateDisplay()
    {
        SetText();
    }

    private void SetText()
    {
        // An empty symbol turns off its substitution, so NaN or an infinity falls through to
        // formatting Value itself.
        if (Value.IsNaN && !string.IsNullOrEmpty(NaN))
        {
            m_text.SetTextFormat(TextFormat, NaN);
            return;
        }
        else if (Value.IsPositiveInfinity && !string.IsNullOrEmpty(PositiveInfinity))
        {
            m_text.SetTextFormat(TextFormat, PositiveInfinity);
            return;
        }
        else if (Value.IsNegativeInfinity && !string.IsNullOrEmpty(NegativeInfinity))
        {
            m_text.SetTextFormat(TextFormat, NegativeInfinity);
            return;
        }

        m_text.SetTextFormat(TextFormat, Value);
    }

    void ILocalizable.Localize(LocalizationProcessor handler)
    {
        handler.Process(ref m_textFormat);
    }
}
