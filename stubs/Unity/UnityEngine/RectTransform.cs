// Stand-in for the Unity engine's UnityEngine.RectTransform: rect and local position computed from anchors, sizeDelta, pivot and the parent's rect.
namespace UnityEngine
{
    /// <summary>
    /// Transform of a UI rectangle. Under a parent RectTransform the rect size is sizeDelta plus the anchors' span of the
    /// parent rect, and the pivot sits at anchoredPosition from the anchor point (anchors lerped by the pivot).
    /// </summary>
    public class RectTransform : Transform
    {
        private Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 m_anchoredPosition;
        private Vector2 m_sizeDelta = new Vector2(100f, 100f);
        private Vector2 m_pivot = new Vector2(0.5f, 0.5f);
        private float m_z;

        public enum Edge
        {
            Left = 0,
            Right = 1,
            Top = 2,
            Bottom = 3,
        }

        internal override void CopyStateFrom(Transform other)
        {
            base.CopyStateFrom(other);
            if (other is RectTransform rect)
            {
                m_anchorMin = rect.m_anchorMin;
                m_anchorMax = rect.m_anchorMax;
                m_anchoredPosition = rect.m_anchoredPosition;
                m_sizeDelta = rect.m_sizeDelta;
                m_pivot = rect.m_pivot;
                m_z = rect.m_z;
            }
            else
            {
                localPosition = other.localPosition;
            }
        }

        public Vector2 anchorMin
        {
            get { return m_anchorMin; }
            set { Change(ref m_anchorMin, value); }
        }

        public Vector2 anchorMax
        {
            get { return m_anchorMax; }
            set { Change(ref m_anchorMax, value); }
        }

        public Vector2 sizeDelta
        {
            get { return m_sizeDelta; }
            set { Change(ref m_sizeDelta, value); }
        }

        public Vector2 pivot
        {
            get { return m_pivot; }
            set { m_pivot = value; }
        }

        public Vector2 anchoredPosition
        {
            get { return m_anchoredPosition; }
            set { m_anchoredPosition = value; }
        }

        public Vector2 offsetMin
        {
            get { return m_anchoredPosition - m_sizeDelta * m_pivot; }
            set
            {
                Vector2 offset = value - offsetMin;
                m_anchoredPosition += offset * (Vector2.one - m_pivot);
                sizeDelta = m_sizeDelta - offset;
            }
        }

        public Vector2 offsetMax
        {
            get { return m_anchoredPosition + m_sizeDelta * (Vector2.one - m_pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                m_anchoredPosition += offset * m_pivot;
                sizeDelta = m_sizeDelta + offset;
            }
        }

        private RectTransform ParentRect => m_parent as RectTransform;

        /// <summary>The rectangle in local space, placed so that the pivot is at the origin.</summary>
        public Rect rect
        {
            get
            {
                Vector2 size = m_sizeDelta;
                RectTransform parentRect = ParentRect;
                if (parentRect != null)
                {
                    size += (m_anchorMax - m_anchorMin) * parentRect.rect.size;
                }
                return new Rect(-m_pivot * size, size);
            }
        }

        /// <summary>Where anchoredPosition is measured from, in the parent's space.</summary>
        private Vector2 AnchorReference
        {
            get
            {
                RectTransform parentRect = ParentRect;
                if (parentRect == null)
                {
                    return Vector2.zero;
                }
                Rect parent = parentRect.rect;
                return parent.position + (m_anchorMin + (m_anchorMax - m_anchorMin) * m_pivot) * parent.size;
            }
        }

        public override Vector3 localPosition
        {
            get
            {
                Vector2 position = AnchorReference + m_anchoredPosition;
                return new Vector3(position.x, position.y, m_z);
            }
            set
            {
                m_anchoredPosition = new Vector2(value.x, value.y) - AnchorReference;
                m_z = value.z;
            }
        }

        /// <summary>Sets a value that the rect size depends on; a changed size is reported to the UI scripts.</summary>
        private void Change(ref Vector2 field, Vector2 value)
        {
            Vector2 oldSize = rect.size;
            field = value;
            if (rect.size != oldSize)
            {
                SendDimensionsChange(this);
            }
        }

        private static void SendDimensionsChange(RectTransform rectTransform)
        {
            foreach (Component component in rectTransform.gameObject.m_components)
            {
                if (component is MonoBehaviour behaviour)
                {
                    ScriptRunner.SendMessage(behaviour, "OnRectTransformDimensionsChange");
                }
            }
            foreach (Transform child in rectTransform.m_children)
            {
                if (child is RectTransform childRect && childRect.m_anchorMin != childRect.m_anchorMax)
                {
                    SendDimensionsChange(childRect);
                }
            }
        }
    }
}
