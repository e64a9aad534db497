/// <summary>
/// Instance-based view onto the same TrackingHandler state TrackingBehaviour exposes statically.
/// </summary>
public struct TrackingInfo<TBehaviour>
{
    public OrderedHashSet<TBehaviour>.Reader Instances => TrackingHandler<TBehaviour>.Instances;
    public Event<ITrackingHandlerCallback<TBehaviour>> Callbacks => TrackingHandler<TBehaviour>.Callbacks;
}
