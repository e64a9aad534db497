/*
 * Component that localizes a TMP_Text. On its first Localize it captures the component's text as
 * the source text, then writes the handler's result back, passing it through
 * TextPreProcessing.CreateSubformat when preprocessing is on. With preprocessing on, it registers
 * with TextPreProcessing in Awake, unregisters in OnDestroy, and relocalizes on each notification.
 * Validation checks that a TMP_Text on this GameObject is the referenced one, and that the
 * preprocessing flag matches whether tags are present.
 */
using Rock.Unity;
using TMPro;
using UnityEngine;

public class LocalizedUiText : LocalizedBehaviour, ITextPreProcessingNotify
{
	[NotNull]
	[SerializeField]
	[Tooltip("Localized string id, use single dot '.' to explicitly prevent localization")]
	private string m_id;

	[NotNull]
	[SerializeField]
	[Tooltip("Comment for translators")]
	private string m_comment;

	[NotNull]
	[SerializeField]
	private TMP_Text m_text;

	[SerializeField]
	[Tooltip("Process special formatting tags in string: {{ProcessorId:Data}}")]
	private bool m_preprocessing;

	/// <summary>
	/// Captured once, so later passes translate from the authored text rather than from an earlier
	/// translation.
	/// </summary>
	private string m_originalText;


	[Validate("LocalizedUiText references Text component on different object, it should probably reference Text component which is on the same GameObject")]
	protected bool ValidateText => !TryGetComponent(out TMP_Text text) || text == m_text;

	public TMP_Text Text => m_text;

	[Display(Position.Middle)]
	protected string TextDisplay
	{
		get { return m_text?.text; }
	}

	private void Reset()
	{
		TryGetComponent(out m_text);
	}

	private void OnValidate()
	{
		// Cleared on inspector changes so that the next Localize captures the text again.
		m_originalText = null;
	}

	protected override void Awake()
	{
		base.Awake();

		if(m_preprocessing)
		{
			TextPreProcessing.AddNotify(this);
		}
	}

	private void OnDestroy()
	{
		if(m_preprocessing)
		{
			TextPreProcessing.RemoveNotify(this);
		}
	}

	protected override void Localize(LocalizationProcessor handler)
	{
		if(m_originalText == null)
		{
			m_originalText = m_text.text;
		}

		// When the handler declines, the displayed text is left as it is.
		if(handler.Process(m_id, m_originalText, m_comment, out string localizedText))
		{
			if(m_preprocessing)
			{
				m_text.SetTextValue(TextPreProcessing.CreateSubformat(localizedText));
			}
			else
			{
				m_text.text = localizedText;
			}
		}
	}

	void ITextPreProcessingNotify.Notify()
	{
		LocalizationManager.Localize(this);
	}

	[Validate]
	protected ValidationErrors ValidatePreprocessing()
	{
		if(m_text != null)
		{
			// Uses the captured source when there is one, since the shown text may already be
			// translated.
			if(TextPreProcessing.HasTags(m_originalText ?? m_text.text))
			{
				if(!m_preprocessing)
				{
					return "Preprocessing tags detected, preprocessing should be enabled";
				}
			}
			else
			{
				if(m_preprocessing)
				{
					return "Preprocessing tags not detected, preprocessing should be disabled";
				}
			}
		}

		return ValidationErrors.None;
	}
}
