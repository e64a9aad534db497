/*
 * A ScrollRect whose drag handlers are overridden with empty bodies, so pointer dragging never
 * moves the content while other ScrollRect input still works.
 */
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRectNoDrag : ScrollRect
    {
        public override void OnBeginDrag(PointerEventData eventData)
        {
        }

        public override void OnDrag(PointerEventData eventData)
        {
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
