// Stand-in for Unity's uGUI UnityEngine.UI.ScrollRect: dragging with the left button moves the content by the pointer's travel (no inertia or elasticity).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField]
        private RectTransform m_Content;
        [SerializeField]
        private bool m_Horizontal = true;
        [SerializeField]
        private bool m_Vertical = true;
        [SerializeField]
        private RectTransform m_Viewport;
        private Vector2 m_PointerStartLocalCursor;
        private Vector2 m_ContentStartPosition;
        private bool m_Dragging;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        /// <summary>
        /// This stub has no setter here, unlike Unity's ScrollRect, where vertical can also be set.
        /// </summary>
        public bool vertical
        {
            get { return m_Vertical; }
        }

        private RectTransform ViewRect => m_Viewport != null ? m_Viewport : (RectTransform)transform;

        private Vector2 LocalCursor(PointerEventData eventData)
        {
            // The screen position is used as a world point, which matches only a screen-space
            // overlay canvas; Unity maps it into the view rect through the event camera.
            return ViewRect.InverseTransformPoint(new Vector3(eventData.position.x, eventData.position.y, 0f));
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive())
            {
                m_PointerStartLocalCursor = LocalCursor(eventData);
                m_ContentStartPosition = m_Content.anchoredPosition;
                m_Dragging = true;
            }
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (m_Dragging && eventData.button == PointerEventData.InputButton.Left && IsActive())
            {
                Vector2 position = m_ContentStartPosition + LocalCursor(eventData) - m_PointerStartLocalCursor;
                Vector2 current = m_Content.anchoredPosition;
                m_Content.anchoredPosition = new Vector2(m_Horizontal ? position.x : current.x, m_Vertical ? position.y : current.y);
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                m_Dragging = false;
            }
        }
    }
}
