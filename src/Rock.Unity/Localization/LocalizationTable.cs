/*
 * Asset holding one language's strings and metadata; its Sort context menu orders entries by Id
 * and marks the asset dirty.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Localization Table")]
public class LocalizationTable : ScriptableObject
{
	public string LanguageCode;
	public string LanguageName;
	public string LocalizedName;
	public int    Order;
	public int    RuntimeBaseIndex;
	public LocalizationTableEntry[] Strings;

	[ContextMenu("Sort")]
	protected void Sort()
	{
		// Ignoring case, ids differing only in case compare equal, and Array.Sort keeps no fixed
		// order between them.
		Array.Sort(Strings, (a, b) => string.Compare(a.Id, b.Id, StringComparison.OrdinalIgnoreCase));
		EditorUtils.SetDirty(this);
	}
}
