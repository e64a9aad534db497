/*
 * Component that localizes a TMP_Dropdown's options. Each configured option's id is the base id
 * plus its sub id, and all options share one comment. A result overwrites the dropdown option at
 * the same index, or is appended when the dropdown has fewer options.
 */
using System;
using System.Collections.Generic;
using Rock.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LocalizedUiDropdown : LocalizedBehaviour
{
	[Serializable]
	public struct OptionInfo
	{
		public string   Id;
		public string   Text;
	}

	[NotNull]
	[SerializeField]
	private TMP_Dropdown m_dropdown;

	[NotNull]
	[SerializeField]
	[Tooltip("Base part of the id for options, should end with dot")]
	private string m_baseId;

	[NotNull]
	[SerializeField]
	[Tooltip("Comment for translators")]
	private string m_comment;

	[SerializeField]
	[ReorderableList(SingleLine = true, Title = "Options (sub id, option text)")]
	private List<OptionInfo> m_options = new List<OptionInfo>();


	public TMP_Dropdown Dropdown { get { return m_dropdown; } }

	public ListReader<OptionInfo> Options
	{
		get { return m_options; }
	}

	protected override void Localize(LocalizationProcessor handler)
	{
		for(int i = 0; i < m_options.Count; i++)
		{
			OptionInfo option = m_options[i];

			// Example: base "Menu.Quality." with sub id "High" gives id "Menu.Quality.High";
			// without the trailing dot the parts run together.
			if(handler.Process(m_baseId + option.Id, option.Text, m_comment, out string localizedText))
			{
				if(i < m_dropdown.options.Count)
				{
					m_dropdown.options[i].text = localizedText;
				}
				else
				{
					m_dropdown.options.Add(new TMP_Dropdown.OptionData(localizedText));
				}
			}
		}

		// Only a string-updating handler refreshes the caption, so the selected label shows the
		// new text.
		if(handler.IsUpdatingStrings)
		{
			m_dropdown.RefreshShownValue();
		}
	}
}
