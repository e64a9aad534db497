/*
 * A read-only text property that writes its value into a TMP text through a localized format
 * string, with {0} as the default. The format is localized in Awake. Reset, which runs when the
 * component is added or reset in the editor, picks up a TMP text on the same object.
 */
using TMPro;
using UnityEngine;
using Text = TMPro.TMP_Text;
using Rock.Unity;

[ReadOnlyUiProperty]
public class UiStringDisplay : TextWriterUiProperty, ILocalizable
{
    [SerializeField, Tooltip("Format of the text displayed."), LocalizedStringFormat(".", "-")]
    private LocalizedString m_textFormat = "{0}";
    [SerializeField, NotNull, Tooltip("Text mesh which will display the text.")]
    private Text m_text;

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

    protected override void UpdateDisplay()
    {
        m_text.SetTextFormat(TextFormat, Value);
    }

    void ILocalizable.Localize(LocalizationProcessor handler)
    {
        handler.Process(ref m_textFormat);
    }
}
