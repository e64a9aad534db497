/*
 * Pairs a Unity object with the effector that drives it. Reverse flips every enable request, so
 * with Reverse set, Enable() disables and Disable() enables.
 */
using UnityEngine;
using Rock.Unity;

[System.Serializable]
public struct PlayableComponent
{
    [NotNull]
    public Object Object;
    [NotNull]
    public PlayableEffector Effector;
    public bool Reverse;

    public double Time => Effector.GetTime(Object);
    public bool IsEnabled => Effector.IsEnabled(Object);

    public void Enable(bool enable) => Effector.Enable(Object, Reverse ^ enable);
    public void Enable() => Enable(true);
    public void Disable() => Enable(false);
    public void SetTime(double time) => Effector.SetTime(Object, time);

    public string Validate()
    {
        // Returns null, with no error, while either reference is unassigned.
        if (Object != null && Effector != null)
            return Effector.Validate(Object);
        return null;
    }
}
