// Stand-in for TextMeshPro's TMPro.TextMeshPro (3D text mesh): holds the text that src/ sets; nothing is rendered.
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
