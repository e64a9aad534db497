/*
 * Serializable record of one table string: id, text and translator comment.
 */
using System;

[Serializable]
public struct LocalizationTableEntry
{
	public string Id;
	public string Text;
	public string Comment;

	public LocalizationTableEntry(string id, string text, string comment)
	{
		Id = id;
		Text = text;
		Comment = comment;
	}
}
