using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Fires on cancel event
/// </summary>
public class CancelHandler : MonoBehaviour, ICancelHandler
{
    /// <summary>
    /// Fires on cancel
    /// </summary>
    [SerializeField]
    private Button.ButtonClickedEvent m_onCancel;

    /// <summary>
    /// System fires cancel event
    /// </summary>
    /// <param name="eventData">Event data (not null)</param>
    public void OnCancel(BaseEventData eventData)
    {
        // The event may be unset, in which case cancel does nothing.
        m_onCancel?.Invoke();
    }
}
