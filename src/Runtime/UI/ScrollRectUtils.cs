/*
 * Thin component for scrolling a ScrollRect so that a given item is shown. ScrollTo uses the
 * configured edge offsets, while ScrollToCenter passes 50000 on every side instead. Reset, which
 * runs when the component is added or reset in the editor, picks up a ScrollRect on the same
 * GameObject.
 */
using Rock.Unity;
namespace UnityEngine.UI
{
    public class ScrollRectUtils : MonoBehaviour
    {
        [NotNull, SerializeField] private ScrollRect m_scrollRect;
        [SerializeField] private Vector4 m_edgeOffsets = new Vector4(10, 10, 10, 10);

        private void Reset()
        {
            TryGetComponent(out m_scrollRect);
        }

        public void ScrollTo(GameObject item)
        {
            m_scrollRect.ScrollToView(item, m_edgeOffsets);
        }

        public void ScrollToCenter(GameObject item)
        {
            m_scrollRect.ScrollToView(item, Vector4.one * 50000);
        }
    }
}
