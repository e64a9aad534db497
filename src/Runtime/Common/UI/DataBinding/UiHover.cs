/*
 * Turns pointer hover and selection into a pair of UnityEvents. m_isVisible makes the pair strict:
 * OnEnter fires only on the change from hidden to shown and OnLeave only on the change back. Hover
 * and selection overlapping therefore never fire twice in a row. Disabling the component fires
 * OnLeave if it was shown.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UiHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
{
    public UnityEvent OnEnter;
    public UnityEvent OnLeave;

    public bool ReactToHover = true;
    public bool ReactToSelect = true;

    private bool m_isVisible = false;

    public bool IsVisible
    {
        get
        {
            return m_isVisible;
        }
    }

    private void OnDisable()
    {
        Hide();
    }

    private void Start()
    {
    }

    private void Show()
    {
        if (!m_isVisible)
        {
            m_isVisible = true;
            OnEnter.Invoke();
        }
    }

    private void Hide()
    {
        if (m_isVisible)
        {
            m_isVisible = false;
            OnLeave.Invoke();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // A hover that starts while something is being dragged is ignored. Exit has no drag check,
        // so it still hides.
        if (isActiveAndEnabled && ReactToHover && eventData.pointerDrag == null)
            Show();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (isActiveAndEnabled && ReactToHover)
            Hide();
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (isActiveAndEnabled && ReactToSelect)
            Show();
    }

    public void OnDeselect(BaseEventData eventData)
    {
        if (isActiveAndEnabled && ReactToSelect)
            Hide();
    }
}
