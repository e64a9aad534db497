/*
 * Keeps a static, ordered, duplicate-free registry of instances for each TBehaviour type and
 * notifies subscribed callbacks when instances join or leave it. Components reach it through the
 * non-generic base via OnEnabled and OnDisabled, which add or remove the cast component, and
 * HandlerInstance supplies one shared handler per type to call through. Subscribers can have
 * existing instances replayed to them on subscribe or unsubscribe. Reordering the set decides
 * which instance Instance returns.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class TrackingHandler
{
    public abstract void OnEnabled(Component behaviour);
    public abstract void OnDisabled(Component behaviour);
}

public class TrackingHandler<TBehaviour> : TrackingHandler
{
    public static readonly TrackingHandler<TBehaviour> HandlerInstance = new TrackingHandler<TBehaviour>();
    protected static OrderedHashSet<TBehaviour> m_instances = new OrderedHashSet<TBehaviour>();
    protected static List<ITrackingHandlerCallback<TBehaviour>> m_callbacks = new List<ITrackingHandlerCallback<TBehaviour>>(8);

    public static OrderedHashSet<TBehaviour>.Reader Instances => new OrderedHashSet<TBehaviour>.Reader(m_instances);
    public static Event<ITrackingHandlerCallback<TBehaviour>> Callbacks => m_callbacks;
    /// <summary>
    /// Last item of the ordered set: the most recently added instance, unless a Move call has
    /// reordered it since.
    /// </summary>
    public static TBehaviour Instance => m_instances.LastItem;

    public static bool AddInstance(TBehaviour behaviour)
    {
        // A duplicate add returns false and fires no callbacks, so each OnAdded pairs with exactly
        // one successful add.
        if (!m_instances.Add(behaviour))
        {
            return false;
        }

        // Walking the list from its end means a callback that removes itself from the list during
        // its call does not shift any callback still to be visited.
        for (int a = m_callbacks.Count - 1; a >= 0; a--)
        {
            m_callbacks[a].OnAdded(behaviour);
        }

        return true;
    }

    public static bool InsertInstance(TBehaviour behaviour, TBehaviour insertBefore)
    {
        if (!m_instances.Add(behaviour))
        {
            return false;
        }

        // The instance is appended first and then moved, so callbacks already see it at its final
        // position.
        m_instances.MoveBefore(behaviour, insertBefore);

        for (int a = m_callbacks.Count - 1; a >= 0; a--)
        {
            m_callbacks[a].OnAdded(behaviour);
        }

        return true;
    }

    public static bool RemoveInstance(TBehaviour behaviour)
    {
        if (!m_instances.Remove(behaviour))
        {
            return false;
        }

        for (int a = m_callbacks.Count - 1; a >= 0; a--)
        {
            m_callbacks[a].OnRemoved(behaviour);
        }

        return true;
    }

    public static void Subscribe(ITrackingHandlerCallback<TBehaviour> callback, bool invokeAdd)
    {
        Callbacks.Subscribe(callback);

        if (!invokeAdd)
        {
            return;
        }

        // Only the new callback is told about instances already present; existing subscribers are
        // not notified again.
        foreach (TBehaviour instance in m_instances)
        {
            callback.OnAdded(instance);
        }
    }

    public static void Unsubscribe(ITrackingHandlerCallback<TBehaviour> callback, bool invokeRemove)
    {
        if (invokeRemove)
        {
            // Removal notices are sent while the callback is still subscribed, so it gets one
            // OnRemoved for each instance it was told about.
            foreach (TBehaviour instance in m_instances)
            {
                callback.OnRemoved(instance);
            }
        }

        Callbacks.Unsubscribe(callback);
    }

    public static void MoveInstanceBefore(TBehaviour instanceToMove, TBehaviour moveBefore)
    {
        m_instances.MoveBefore(instanceToMove, moveBefore);
    }

    public static void MoveInstanceAfter(TBehaviour instanceToMove, TBehaviour moveAfter)
    {
        m_instances.MoveAfter(instanceToMove, moveAfter);
    }

    public static void MoveInstanceLast(TBehaviour instanceToMove)
    {
        m_instances.MoveLast(instanceToMove);
    }

    public static void MoveInstanceFirst(TBehaviour instanceToMove)
    {
        m_instances.MoveFirst(instanceToMove);
    }

    public override void OnEnabled(Component behaviour)
    {
        // The cast goes through object because TBehaviour has no constraint linking it to
        // Component.
        AddInstance((TBehaviour)(object)behaviour);
    }

    public override void OnDisabled(Component behaviour)
    {
        RemoveInstance((TBehaviour)(object)behaviour);
    }
}
