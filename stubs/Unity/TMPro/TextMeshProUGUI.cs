// Stand-in for TextMeshPro's TMPro.TextMeshProUGUI: the UI text component; holds its text like TMP_Text.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
