/*
 * Field attribute describing how a LocalizedString is generated and shown: format strings for its
 * id and comment, where {0} is the owner name, a text area line count, and a collapsible flag that
 * defaults to true.
 */
using System;

[AttributeUsage(AttributeTargets.Field)]
public class LocalizedStringFormatAttribute : Attribute
{
	public string IdFormat;
	public string CommentFormat;
	public int    TextAreaLines;
	public bool   Collapsible = true;

	/// <summary>
	/// Sets only display size; with IdFormat null, GenerateInfo leaves such fields unchanged.
	/// </summary>
	public LocalizedStringFormatAttribute(int textAreaLines)
	{
		TextAreaLines = textAreaLines;
	}

	public LocalizedStringFormatAttribute(string idFormat, string commentFormat)
	{
		IdFormat      = idFormat;
		CommentFormat = commentFormat;
	}

	public LocalizedStringFormatAttribute(string idFormat, string commentFormat, bool collapsible)
	{
		IdFormat      = idFormat;
		CommentFormat = commentFormat;
		Collapsible   = collapsible;
	}

	public LocalizedStringFormatAttribute(string idFormat, string commentFormat, int textAreaLines)
	{
		IdFormat      = idFormat;
		CommentFormat = commentFormat;
		TextAreaLines = textAreaLines;
	}

	public LocalizedStringFormatAttribute(string idFormat, string commentFormat, int textAreaLines, bool collapsible)
	{
		IdFormat      = idFormat;
		CommentFormat = commentFormat;
		TextAreaLines = textAreaLines;
		Collapsible   = collapsible;
	}

	/// <summary>
	/// Returns null without a format. Example: IdFormat "{0}.Title" with owner "Sword" gives
	/// "Sword.Title".
	/// </summary>
	public string FormatId(string ownerName)
	{
		if(IdFormat == null)
			return null;
		return string.Format(IdFormat, ownerName);
	}

	/// <summary>
	/// Same as FormatId, but for the translator comment; null when no format is set.
	/// </summary>
	public string FormatComment(string ownerName)
	{
		if(CommentFormat == null)
			return null;

		return string.Format(CommentFormat, ownerName);
	}
}
