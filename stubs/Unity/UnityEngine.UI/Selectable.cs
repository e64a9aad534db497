// Stand-in for Unity UI's UnityEngine.UI.Selectable: the base of interactive UI components (TMP_Dropdown derives from it).
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
    }
}
