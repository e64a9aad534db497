/*
 * Toggles a Behaviour's enabled flag. It reports enabled only while active in the hierarchy, and
 * it has no timeline, so time is always 0.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Effector/Behaviour")]
public class BehaviourEffector : PlayableEffector<Behaviour>
{
    public override bool IsEnabled(Object target) => ((Behaviour)target).isActiveAndEnabled;

    public override void Enable(Object target, bool enable) => ((Behaviour)target).enabled = enable;

    public override double GetTime(Object target) => 0.0;
    public override void SetTime(Object target, double time) {  }
}
