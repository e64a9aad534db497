/*
 * Asset describing the default language, the one that strings in prefabs and assets are written
 * in, with defaults of code "en" and name "English", plus a serialized list of Unity objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationTableContainer : ScriptableObject
{
	public string DefaultLanguageCode => m_defaultLanguageCode;

	public string DefaultLanguageName => m_defaultLanguageName;

	public string DefaultLanguageLocalizedName => m_defaultLanguageLocalizedName;

	/// <summary>
	/// Returns the live list, so changes made through it change the serialized asset field.
	/// </summary>
	public List<Object> Assets => m_assets;

	[SerializeField]
	[Tooltip("Language code of default language (the language of strings in prefabs and assets)")]
	private string m_defaultLanguageCode = "en";

	[SerializeField]
	[Tooltip("Language name of default language (the language of strings in prefabs and assets)")]
	private string m_defaultLanguageName = "English";

	[SerializeField]
	[Tooltip("Localized language name of default language (the language of strings in prefabs and assets)")]
	private string m_defaultLanguageLocalizedName = "English";

	[SerializeField]
	[Tooltip("List of assets")]
	private List<Object> m_assets = new List<Object>();
}
