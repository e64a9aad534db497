/*
 * Registers each enabled component with the TrackingHandler of its concrete type and removes it on
 * disable, so the static Instances, Callbacks and Instance read live tracking state.
 */
using UnityEngine;

public abstract class TrackingBehaviour<TBehaviour> : MonoBehaviour where TBehaviour : TrackingBehaviour<TBehaviour>
{
    public static OrderedHashSet<TBehaviour>.Reader Instances => TrackingHandler<TBehaviour>.Instances;
    public static Event<ITrackingHandlerCallback<TBehaviour>> Callbacks => TrackingHandler<TBehaviour>.Callbacks;
    public static TBehaviour Instance => TrackingHandler<TBehaviour>.Instance;

    protected virtual void OnEnable()
    {
        AddInstance();
    }

    protected virtual void OnDisable()
    {
        RemoveInstance();
    }

    /// <summary>
    /// Overrides of OnEnable or OnDisable that skip the base call must call these to keep tracking
    /// correct.
    /// </summary>
    protected void AddInstance()
    {
        TrackingHandler<TBehaviour>.AddInstance((TBehaviour)this);
    }

    protected void RemoveInstance()
    {
        TrackingHandler<TBehaviour>.RemoveInstance((TBehaviour)this);
    }
}
