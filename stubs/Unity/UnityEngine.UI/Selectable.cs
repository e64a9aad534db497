// Stand-in for Unity's uGUI UnityEngine.UI.Selectable: interactable state and the pressed state of the left pointer button.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField]
        private bool m_Interactable = true;
        private bool m_PointerDown;
        [SerializeField]
        private Navigation m_Navigation = new Navigation { mode = Navigation.Mode.Automatic };

        public Navigation navigation
        {
            get { return m_Navigation; }
            set { m_Navigation = value; }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public virtual bool IsInteractable()
        {
            // Only the flag counts here; Unity also requires every parent CanvasGroup to allow
            // interaction.
            return m_Interactable;
        }

        protected bool IsPressed()
        {
            return IsActive() && IsInteractable() && m_PointerDown;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                // Unity also selects the object in the EventSystem here; this stub only records
                // the press.
                m_PointerDown = true;
            }
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                m_PointerDown = false;
            }
        }
    }
}
