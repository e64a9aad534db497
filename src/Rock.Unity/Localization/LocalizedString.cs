/*
 * Serializable string storing an id, source text and translator comment, plus a localized text
 * that is not serialized and that a LocalizationProcessor fills through Process. Constructors
 * without a localized text store the MissingLocalizationText instance, and HasBeenLocalized tests
 * for that instance by reference, not by value. Implicit conversions to string and span return the
 * localized text.
 */
using System;
using Rock.Unity;
using UnityEngine;

[Serializable]
public struct LocalizedString
{
	public static readonly  string          MissingLocalizationText = "-non-localized-";
	/// <summary>
	/// Both start with MissingLocalizationText as their localized text, so Text returns it until
	/// processed.
	/// </summary>
	public static readonly  LocalizedString Empty                   = new LocalizedString(".", string.Empty, ".");
	public static readonly  LocalizedString Null                    = new LocalizedString(string.Empty, string.Empty, string.Empty);

	[SerializeField]
	[NotNull]
	private string m_id;

	[SerializeField]
	private string m_text;

	[SerializeField]
	[NotNull]
	private string m_comment;

	private string m_localizedText;

	public string Id => m_id;

	public string OriginalText => m_text;

	public string Text => m_localizedText;

	public string Comment => m_comment;

	public bool HasText { get { return !string.IsNullOrEmpty(OriginalText); } }

	public bool HasBeenLocalized { get { return !ReferenceEquals(m_localizedText, MissingLocalizationText); } }

	public LocalizedString(string id, string originalText, string comment) : this(id, originalText, comment, MissingLocalizationText) {}

	public LocalizedString(string id, string originalText, string comment, string localizedText)
	{
		m_id            = id;
		m_text          = originalText;
		m_comment       = comment;
		m_localizedText = localizedText;
	}

	public static bool Process(ref LocalizedString str, LocalizationProcessor processor)
	{
		// The struct is taken by ref so that the processor writes into the caller's value rather
		// than into a copy.
		return processor.Process(str.m_id, str.m_text, str.Comment, ref str.m_localizedText);
	}

	public static implicit operator LocalizedString(string str)
	{
		// A plain string becomes source text with empty id and comment, and null becomes empty;
		// Text stays the missing marker until processed.
		return new LocalizedString(string.Empty, str??string.Empty, string.Empty);
	}

	public static implicit operator string(LocalizedString str)
	{
		// Returns the localized text, not the original, so an unprocessed value converts to
		// MissingLocalizationText.
		return str.Text;
	}

	public static implicit operator ReadOnlySpan<char>(LocalizedString str)
	{
		return str.Text;
	}
}
