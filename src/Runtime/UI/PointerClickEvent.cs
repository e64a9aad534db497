using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
///     Simple event call class for events not supported by<see cref="UnityEvent" />.
/// </summary>
public class PointerClickEvent : MonoBehaviour, IPointerClickHandler, ISubmitHandler
{
    public event Action<PointerEventData> Clicked;
    public event Action<BaseEventData> Submited;

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        Clicked?.Invoke(eventData);
    }

    void ISubmitHandler.OnSubmit(BaseEventData eventData)
    {
        Submited?.Invoke(eventData);
    }
}
