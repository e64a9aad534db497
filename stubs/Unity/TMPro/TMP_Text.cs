// Stand-in for TextMeshPro's TMPro.TMP_Text: holds the text that src/ sets; nothing is rendered.
using System.Text;
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text { get; set; }

        public void SetText(StringBuilder builder)
        {
            text = builder.ToString();
        }
    }
}
