// Stand-in for TextMeshPro's TMPro.TMP_Dropdown: holds whether its list is shown; nothing is rendered.
using UnityEngine;

namespace TMPro
{
    public class TMP_Dropdown : MonoBehaviour
    {
        /// <summary>True while the option list is open; set by the host (tests).</summary>
        public bool IsExpanded { get; set; }
    }
}
