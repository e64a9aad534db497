/*
 * Drives a TrailRenderer by its emitting flag only, so the existing trail is not cleared. It
 * counts as enabled only when it is active, enabled and emitting, and it has no time.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Effector/TrailRenderer")]
public class TrailRendererEffector : PlayableEffector<TrailRenderer>
{
    public override bool IsEnabled(Object target)
    {
        var t = (TrailRenderer)target;
        return t.gameObject.activeInHierarchy && t.enabled && t.emitting;
    }

    public override void Enable(Object target, bool enable)
    {
        ((TrailRenderer)target).emitting = enable;
    }

    public override double GetTime(Object target) => 0;
    public override void SetTime(Object target, double time) { }
}
