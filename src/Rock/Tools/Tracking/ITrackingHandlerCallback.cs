/// <summary>
/// Pair of callbacks, each given a T instance, for additions and removals.
/// </summary>
public interface ITrackingHandlerCallback<T>
{
    void OnAdded(T instance);
    void OnRemoved(T instance);
}
