/*
 * Keeps a tooltip's text in a reusable StringBuilder and copies it into the first TextMeshProUGUI
 * under the tooltip's element instance whenever the base class asks for content. Both SetText
 * overloads copy into the builder and then call Refresh. The builder is created on the first
 * setter call or content update, and until then the serialized m_text is the current text.
 */
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

[RequireComponent(typeof(RectTransform))]
public class TooltipText : Tooltip
{
    [TextArea(3, 10)]
    [SerializeField, FormerlySerializedAs("Text")]
    private string m_text;

    private TextMeshProUGUI m_textComponent;
    private StringBuilder m_textValue;

    public string Text
    {
        set
        {
            SetText(value);
        }
    }

    protected override void OnInitialize()
    {
        base.OnInitialize();
        // Passing true also searches inactive children, so the text component is found even while
        // the element is hidden.
        m_textComponent = ElementInstance.GetComponentInChildren<TextMeshProUGUI>(true);
    }

    protected override bool UpdateContent()
    {
        if (m_textValue == null)
            m_textValue = new StringBuilder(m_text);
        if (m_textComponent != null)
        {
            m_textComponent.SetText(m_textValue);
            // Empty text reports false; with no text component found, the method reports true
            // whatever the text.
            return m_textValue.Length > 0;
        }
        return true;
    }

    public string GetText()
    {
        if (m_textValue == null)
            return m_text;

        return m_textValue.ToString();
    }

    public void ClearText()
    {
        SetText(string.Empty);
        Refresh();
    }

    public void SetText(StringBuilder text)
    {
        // After the first call the builder is cleared and refilled rather than reallocated.
        if (m_textValue == null)
            m_textValue = new StringBuilder(text.Length).AppendStringBuilder(text);
        else
            m_textValue.Clear().AppendStringBuilder(text);
        Refresh();
    }

    public void SetText(string text)
    {
        if (m_textValue == null)
            m_textValue = new StringBuilder(text ?? string.Empty);
        else
            m_textValue.Clear().Append(text ?? string.Empty);
        Refresh();
    }
}
