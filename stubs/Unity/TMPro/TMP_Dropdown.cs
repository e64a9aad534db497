// Stand-in for TextMeshPro's TMPro.TMP_Dropdown: holds the options that src/ fills; RefreshShownValue copies the selected option's text to the caption; holds whether the list is shown.
using System.Collections.Generic;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text { get; set; }

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        public List<OptionData> options { get; } = new List<OptionData>();

        public int value { get; set; }

        public TMP_Text captionText { get; set; }

        /// <summary>True while the option list is shown; set by the host (tests).</summary>
        public bool IsExpanded { get; set; }

        public void RefreshShownValue()
        {
            if (captionText != null && value < options.Count)
            {
                captionText.text = options[value].text;
            }
        }
    }
}
