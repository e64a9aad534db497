using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Button that can also raise separate right- and middle-click events. A mouse button is handled
/// only while its Active flag is set, and any other button is ignored.
/// </summary>
public class ButtonMulti : Button
{
    public bool RightClickActive;
    public bool MiddleClickActive;

    /// <summary>
    /// Mirrors the base click checks. Nothing fires when the handler is null or the button is
    /// inactive or not interactable.
    /// </summary>
    protected void Press(ButtonClickedEvent handler)
    {
        // See code in click handling of Selectable.
        if (handler != null && IsActive() && IsInteractable())
        {
            UISystemProfilerApi.AddMarker("Button.onClick", this);
            handler.Invoke();
        }
    }

    public ButtonClickedEvent OnRightClick = new ButtonClickedEvent();
    public ButtonClickedEvent OnMiddleClick = new ButtonClickedEvent();
    public bool LeftClickActive = true;

    protected ButtonClickedEvent GetHandler(PointerEventData.InputButton button)
    {
        if (button == PointerEventData.InputButton.Left)
        {
            // Null for a disabled mouse button makes ReactsTo false, so press and release visuals
            // are skipped as well as the click.
            return LeftClickActive ? onClick : null;
        }
        else if (button == PointerEventData.InputButton.Right)
        {
            return RightClickActive ? OnRightClick : null;
        }
        else if (button == PointerEventData.InputButton.Middle)
        {
            return MiddleClickActive ? OnMiddleClick : null;
        }
        return null;
    }

    protected bool ReactsTo(PointerEventData.InputButton button)
    {
        return GetHandler(button) != null;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        // Button actually reacts to any button, even right - block all untested buttons
        // Also doubled event dependency means that call to base goes by default Intput Button id even if it's not matching - that's why just handle all manually
        Press(GetHandler(eventData.button));
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        // Only handle left button for Base Unity functionalities (or if fake button allows)
        if (ReactsTo(eventData.button))
        {
            PointerEventData.InputButton toRestore = eventData.button;
            // Base Selectable only processes the left button, so any allowed button is passed as
            // Left. It is restored afterwards so later receivers of the same event data see the
            // real button.
            eventData.button = PointerEventData.InputButton.Left;
            base.OnPointerDown(eventData);
            eventData.button = toRestore;
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        // Only handle left button for Base Unity functionalities (or if fake button allows)
        if (ReactsTo(eventData.button))
        {
            PointerEventData.InputButton toRestore = eventData.button;
            eventData.button = PointerEventData.InputButton.Left;
            base.OnPointerUp(eventData);
            eventData.button = toRestore;
        }
    }
}
