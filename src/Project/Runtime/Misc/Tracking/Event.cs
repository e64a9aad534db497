/*
 * Lets outside code add and remove handlers on a list the owner keeps. The struct holds a
 * reference to that list rather than a copy, so changes land in the owner's list.
 */
using System.Collections.Generic;

/// <summary>
/// A subscription handle over a list of handlers.
/// </summary>
public readonly struct Event<T>
{
    private readonly List<T> m_handlers;

    public Event(List<T> handlers)
    {
        m_handlers = handlers;
    }

    public void Subscribe(T handler)
    {
        m_handlers.Add(handler);
    }

    public void Unsubscribe(T handler)
    {
        m_handlers.Remove(handler);
    }

    public static implicit operator Event<T>(List<T> handlers)
    {
        return new Event<T>(handlers);
    }
}
