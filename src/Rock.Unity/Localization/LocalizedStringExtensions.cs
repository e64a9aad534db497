/*
 * Editor helpers. GenerateInfo reflects over instance fields and rebuilds each LocalizedString
 * field whose LocalizedStringFormatAttribute has an IdFormat, formatting the id and comment from
 * the owner name while keeping both texts. The generic overload marks the asset dirty when
 * something changed. GetEditorSafeText falls back to the source text.
 */
using System;
using System.Reflection;
using UnityEngine;

public static class LocalizedStringExtensions
{
	public static bool GenerateInfo<T>(this T localizable) where T : UnityEngine.Object, ILocalizable
	{
		if(GenerateInfo(localizable, localizable.name))
		{
			EditorUtils.SetDirty(localizable);
			return true;
		}
		return false;
	}

	public static bool GenerateInfo(object container, string objectName)
	{
		bool hasUpdated = false;

		var fields = container.GetType().GetInstanceFields(true);

		foreach(FieldInfo field in fields)
		{
			if(field.FieldType == typeof(LocalizedString))
			{
				var attribute = (LocalizedStringFormatAttribute) Attribute.GetCustomAttribute(field, typeof(LocalizedStringFormatAttribute));
				if(attribute != null && attribute.IdFormat != null)
				{
					// GetValue returns a boxed copy, so the rebuilt struct has to be written back
					// with SetValue.
					var str = (LocalizedString) field.GetValue(container);
					str = new LocalizedString(attribute.FormatId(objectName), str.OriginalText, attribute.FormatComment(objectName), str.Text);
					field.SetValue(container, str);
					hasUpdated = true;
				}
			}
		}

		return hasUpdated;
	}

	public static string GetEditorSafeText(this LocalizedString str)
	{
		// Unlocalized or empty results show the authored text instead.
		if(!str.HasBeenLocalized || string.IsNullOrEmpty(str.Text))
			return str.OriginalText;

		return str.Text;
	}
}
