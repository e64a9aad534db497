/*
 * Forwards UI submit events sent to this object into a serialized button-click event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SubmitHandler : MonoBehaviour, ISubmitHandler
{
    [SerializeField] private Button.ButtonClickedEvent m_onSubmit;

    public void OnSubmit(BaseEventData eventData)
    {
        m_onSubmit?.Invoke();
    }
}
