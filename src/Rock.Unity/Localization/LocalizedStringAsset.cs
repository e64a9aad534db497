/*
 * Wraps one serialized localized string as an asset, exposing its text and letting a localization
 * handler replace the stored value.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game/LocalizedStringAsset")]
public class LocalizedStringAsset : LocalizedScriptableObject
{
	[SerializeField]
	private LocalizedString m_value = LocalizedString.Null;

	public string Value
	{
		get { return m_value.Text; }
	}

	protected override void Localize(LocalizationProcessor handler)
	{
		// Passed by ref so the handler's replacement is written back into the serialized field.
		handler.Process(ref m_value);
	}

	public override string ToString()
	{
		return Value;
	}
}
