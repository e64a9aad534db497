/*
 * Tooltip whose text is a LocalizedString localized in Awake; the element's first TextMeshProUGUI,
 * inactive ones included, receives that text on each content update.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class LocalizedUiTooltip : Tooltip, ILocalizable
{
	[SerializeField]
	[LocalizedStringFormat(10)]
	private LocalizedString m_text = LocalizedString.Null;

	private TextMeshProUGUI m_textComponent;


	/// <summary>
	/// First TextMeshProUGUI found in instantiated element.
	/// </summary>
	public TextMeshProUGUI Text { get { return m_textComponent; } }

	private void Awake()
	{
		LocalizationManager.Localize(this);
	}

	protected override void OnInitialize()
	{
		base.OnInitialize();

		m_textComponent = ElementInstance.GetComponentInChildren<TextMeshProUGUI>(true);
	}

	protected override bool UpdateContent()
	{
		// Needs OnInitialize to have found the component; the return value reports whether there
		// is non-empty text.
		m_textComponent.text = m_text.Text;
		return !string.IsNullOrEmpty(m_text.Text);
	}

	void ILocalizable.Localize(LocalizationProcessor handler)
	{
		handler.Process(ref m_text);
	}
}
