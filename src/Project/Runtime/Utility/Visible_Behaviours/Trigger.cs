/*
 * Mirrors the component's enabled state into events. Enabling fires Event with true and then
 * EnableEvent; disabling fires Event with false and then DisableEvent.
 */
using Rock.Unity;
using UnityEngine;
using UnityEngine.Events;

public class Trigger : MonoBehaviour
{
    public BoolEvent Event;
    public UnityEvent EnableEvent;
    public UnityEvent DisableEvent;

    private void OnEnable()
    {
        SetEnabled();
    }

    private void OnDisable()
    {
        SetDisabled();
    }

    /// <summary>
    /// Also exposed as a button, so the events can be fired by hand.
    /// </summary>
    [Button(ButtonFlags.AlwaysDelayed)]
    protected void SetEnabled()
    {
        Event.Invoke(true);

        EnableEvent.Invoke();
    }

    [Button(ButtonFlags.AlwaysDelayed)]
    protected void SetDisabled()
    {
        Event.Invoke(false);

        DisableEvent.Invoke();
    }
}
