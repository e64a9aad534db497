/*
 * A tooltip whose text comes from a handler that appends into a StringBuilder. SetHandler and
 * localization only mark the text dirty and request a refresh. The handler runs when the base
 * class next asks for content, and whether it appended anything decides both the returned flag and
 * whether the element is active.
 */
using System.Text;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class TooltipTextLazy : Tooltip, IFormattableValue, ILocalizable
{
    private TextMeshProUGUI m_text;
    private System.Action<StringBuilder> m_handler;
    private bool m_hasText;
    private bool m_isDirty;

    protected override void OnInitialize()
    {
        base.OnInitialize();
        m_text = ElementInstance.GetComponentInChildren<TextMeshProUGUI>(true);
    }

    protected override bool UpdateContent()
    {
        if (m_isDirty)
            UpdateText();
        return m_hasText;
    }

    public void SetHandler(System.Action<StringBuilder> handler)
    {
        m_handler = handler;
        SetDirty();
    }

    public void SetDirty()
    {
        m_isDirty = true;
        Refresh();
    }

    private void UpdateText()
    {
        m_isDirty = false;
        m_text.SetTextValue(this.AsSubformat());
        ElementInstance.SetActive(m_hasText);
    }

    void IFormattableValue.Write(FormatArgs args, StringBuilder result)
    {
        int previousLength = result.Length;
        m_handler?.Invoke(result);
        // Compares against the starting length, since the builder passed in may already hold text
        // before this value is written.
        m_hasText = result.Length > previousLength;
    }

    void ILocalizable.Localize(LocalizationProcessor handler)
    {
        SetDirty();
    }
}
