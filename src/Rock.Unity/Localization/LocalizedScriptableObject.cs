/*
 * ScriptableObject base that localizes itself in OnEnable and, on Reset or from a context menu,
 * rebuilds attributed LocalizedString fields with ids from the asset name.
 */
using UnityEngine;

public abstract class LocalizedScriptableObject : ScriptableObject, ILocalizable
{
	protected abstract void Localize(LocalizationProcessor handler);


	protected virtual void Reset()
	{
		// Skips generation while the asset has no name, since ids are formatted from it.
		if(name != string.Empty)
		{
			GenerateLocalizationInfo();
		}
	}

	protected virtual void OnEnable()
	{
		LocalizationManager.Localize(this);
	}

	void ILocalizable.Localize(LocalizationProcessor handler)
	{
		Localize(handler);
	}

	[ContextMenu("Generate Localization info")]
	protected void GenerateLocalizationInfo()
	{
		this.GenerateInfo();
	}
}
