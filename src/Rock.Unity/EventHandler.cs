/// <summary>
/// Generic callback that takes only the event argument and has no sender parameter.
/// </summary>
public delegate void EventHandler<T>(T eventArgs);
