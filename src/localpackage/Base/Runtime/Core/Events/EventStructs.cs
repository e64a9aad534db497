/*
 * Gives each game object a GameObjectEvents component that keeps one lazily created invocation
 * list per event argument type T, found by a per-type numeric id. EventInstance<T> is a handle to
 * such a list, and all subscribing and raising goes through it. EventSubscriber,
 * EventCachedSubscriber and EventCachedInstance are mutable structs that pair a handle with a
 * handler or game object, so callers can subscribe, move or drop a subscription without repeating
 * the lookup. EventHandlerBehaviour ties this to Unity's enable and disable calls.
 */
using Rock.Unity;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Caches the event of one game object; Init rebuilds only when the object differs, so repeated
/// calls with the same object skip the lookup.
/// </summary>
public struct EventCachedInstance<T> {
    public readonly GameObject GameObject;
    public readonly EventInstance<T> Event;

    public EventCachedInstance(GameObjectEvents events) {
        // Unity's bool conversion treats a missing or destroyed component as false, leaving a
        // default Event whose IsNull is true.
        if (events) {
            Event = events.GetEvent<T>();
            GameObject = events.gameObject;
        } else {
            Event = default;
            GameObject = null;
        }
    }

    public EventCachedInstance(GameObject gameObj) : this(gameObj.GetOrAddComponent<GameObjectEvents>()) { }

    public void Init(GameObjectEvents events) {
        if (events.gameObject != GameObject) {
            // Assigning this replaces the whole struct, which only sticks when called on a
            // variable or mutable field, not on a copy or readonly field.
            this = new EventCachedInstance<T>(events);
        }
    }

    public void Init(GameObject gameObject) {
        if (GameObject != gameObject) {
            this = new EventCachedInstance<T>(gameObject);
        }
    }
}

public struct EventCachedSubscriber<T> {
    public readonly EventHandler<T> Handler;
    public readonly EventInstance<T> Event;
    public readonly GameObject GameObject;
    /// <summary>
    /// Stays true until a subscription to an object has been made.
    /// </summary>
    public bool IsNull => Event.IsNull;

    public EventCachedSubscriber(EventHandler<T> handler) {
        Handler = handler;
        Event = default;
        GameObject = null;
    }

    private EventCachedSubscriber(EventHandler<T> handler, EventInstance<T> instance, GameObject obj) {
        Handler = handler;
        Event = instance;
        GameObject = obj;
    }

    public void Init(EventHandler<T> handler) {
        this = new EventCachedSubscriber<T>(handler);
    }

    public void Subscribe(GameObject obj) {
        // Null resets the cached event and object but keeps the handler, without unsubscribing
        // from the previously cached event.
        if (obj == null) {
            this = new EventCachedSubscriber<T>(Handler);
            return;
        }

        // A different object subscribes on the new event but leaves the handler on the old one;
        // the same object calls Subscribe again.
        if (GameObject != obj) {
            this = new EventCachedSubscriber<T>(Handler, obj.GetEvent<T>(), obj);
            Event.Subscribe(Handler);
        } else {
            Event.Subscribe(Handler);
        }
    }

    public void Subscribe(GameObjectEvents events) {
        if (GameObject != events.gameObject) {
            this = new EventCachedSubscriber<T>(Handler, events.GetEvent<T>(), events.gameObject);
        }
        Event.Subscribe(Handler);
    }

    public void Unsubscribe() {
        if (!Event.IsNull) {
            Event.Unsubscribe(Handler);
        }
    }

    /// <summary>
    /// Moves the subscription: unsubscribes from the cached event, then subscribes on obj's event
    /// or clears the cache for null. The same object does nothing, so this can be called
    /// repeatedly.
    /// </summary>
    public void UpdateSubscription(GameObject obj) {
        if (GameObject != obj) {
            if (!Event.IsNull) {
                Event.Unsubscribe(Handler);
            }

            if (obj != null) {
                this = new EventCachedSubscriber<T>(Handler, obj.GetEvent<T>(), obj);
                Event.Subscribe(Handler);
            } else {
                this = new EventCachedSubscriber<T>(Handler, default, null);
            }
        }
    }

    public void UpdateSubscription(GameObjectEvents events) {
        // A null or destroyed component maps to a null object, which clears the subscription.
        GameObject obj = events ? events.gameObject : null;

        if (GameObject != obj) {
            if (!Event.IsNull) {
                Event.Unsubscribe(Handler);
            }

            if (obj != null) {
                this = new EventCachedSubscriber<T>(Handler, events.GetEvent<T>(), obj);
                Event.Subscribe(Handler);
            } else {
                this = new EventCachedSubscriber<T>(Handler, default, null);
            }
        }
    }
}

/// <summary>
/// Unity calls Awake before OnEnable, so the event is cached before the first Subscribe, and the
/// handler is attached only while the component is enabled. m_events must be set by then, since
/// Init calls its GetEvent.
/// </summary>
public abstract class EventHandlerBehaviour<TEventArgs> : MonoBehaviour {
    [SerializeField, NotNull]
    private GameObjectEvents m_events;

    private EventSubscriber<TEventArgs> m_subscriber;

    protected abstract void OnEvent(TEventArgs args);

    public GameObjectEvents Events {
        get { return m_events; }
    }

    protected virtual void Reset() {
        gameObject.TryGetComponentInParent(out m_events);
    }

    protected virtual void Awake() {
        m_subscriber.Init(m_events, OnEvent);
    }

    protected virtual void OnEnable() {
        m_subscriber.Subscribe();
    }

    protected virtual void OnDisable() {
        m_subscriber.Unsubscribe();
    }
}

/// <summary>
/// Copies share the same list, so subscribing through one copy affects all. On a default instance,
/// Subscribe and Raise call into a null reference and throw; TryRaise checks first and returns
/// false.
/// </summary>
public struct EventInstance<T> {
    private readonly InvocationList<T> m_invocationList;
    public ListReader<EventHandler<T>> Handlers => m_invocationList;
    public bool IsNull => m_invocationList == null;

    public EventInstance(InvocationList<T> invocationList) {
        m_invocationList = invocationList;
    }

    public void Init(GameObjectEvents events) {
        this = events.GetEvent<T>();
    }

    public void Subscribe(EventHandler<T> handler) {
        m_invocationList.Subscribe(handler);
    }

    public void Subscribe(EventHandler<T> handler, int index) {
        m_invocationList.Subscribe(handler, index);
    }

    public void Unsubscribe(EventHandler<T> handler) {
        m_invocationList.Unsubscribe(handler);
    }

    public void Raise(in T value) {
        m_invocationList.Invoke(value);
    }

    public bool TryRaise(in T value) {
        if (m_invocationList != null) {
            m_invocationList.Invoke(value);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Lets GetEvent return the stored InvocationList directly.
    /// </summary>
    public static implicit operator EventInstance<T>(InvocationList<T> invocationList) {
        return new EventInstance<T>(invocationList);
    }
}

/// <summary>
/// Init must run before Subscribe, because a default Event has no list.
/// </summary>
public struct EventSubscriber<T> {

    public readonly EventInstance<T> Event;
    public readonly EventHandler<T> Handler;

    public EventSubscriber(EventInstance<T> evnt, EventHandler<T> handler) {
        Event = evnt;
        Handler = handler;
    }

    public void Init(GameObjectEvents events, EventHandler<T> handler) {
        this = new EventSubscriber<T>(events.GetEvent<T>(), handler);
    }

    public void Subscribe() {
        Event.Subscribe(Handler);
    }

    public void Subscribe(int index) {
        Event.Subscribe(Handler, index);
    }

    public void Unsubscribe() {
        Event.Unsubscribe(Handler);
    }
}

[DisallowMultipleComponent]
public class GameObjectEvents : MonoBehaviour {
    /// <summary>
    /// Each closed EventId&lt;T&gt; takes the next value on first use, so ids start at 1 and are
    /// distinct per T across all components.
    /// </summary>
    private static int m_lastId = 0;

    /// <summary>
    /// Values are InvocationList&lt;T&gt; stored as object; one id per type keeps the casts in
    /// GetEvent and TryGetEvent valid.
    /// </summary>
    private Dictionary<ushort, object> m_eventInstances = new Dictionary<ushort, object>(8);

    private static class EventId<T> {
        /// <summary>
        /// Id for a given event type.
        /// </summary>
        public static readonly ushort Id = (ushort)System.Threading.Interlocked.Increment(ref m_lastId);
    }

    [Display(Expanded = false)]
    protected Dictionary<string, DictionaryEnumerable<UnityEngine.Object, string>> Subscribers {
        get {
            // Builds a display view: each list is read as an IList of delegates and named by
            // formatting it with "E".
            var dictionary = new Dictionary<string, DictionaryEnumerable<UnityEngine.Object, string>>(m_eventInstances.Count);
            foreach (var kv in m_eventInstances) {
                var list = (System.Collections.IList)kv.Value;

                var eventName = ((IFormattable)list).ToString("E", null);
                var handlers = new List<KeyValuePair<UnityEngine.Object, string>>(list.Count);
                foreach (var func in list) {
                    // Unity's null check sends destroyed targets, non-Unity targets and static
                    // methods to the else branch, labelled DeclaringType.Method.
                    var target = ((Delegate)func).Target as UnityEngine.Object;
                    if (target != null) {
                        handlers.Add(new KeyValuePair<UnityEngine.Object, string>(target, ((Delegate)func).Method.Name));
                    } else {
                        handlers.Add(new KeyValuePair<UnityEngine.Object, string>(null, ((Delegate)func).Method.DeclaringType.Name + "." + ((Delegate)func).Method.Name));
                    }
                }
                dictionary[eventName] = new DictionaryEnumerable<UnityEngine.Object, string>(handlers);
            }
            return dictionary;
        }
    }

    /// <summary>
    /// Returns an event for a given signature.
    /// </summary>
    public EventInstance<T> GetEvent<T>() {
        // Creates the list on first request; TryGetEvent is the counterpart that creates nothing.
        var id = EventId<T>.Id;

        if (m_eventInstances.TryGetValue(id, out var eventInstance)) {
            return (InvocationList<T>)eventInstance;
        }

        var invocationList = new InvocationList<T>();
        m_eventInstances.Add(id, invocationList);
        return invocationList;
    }

    /// <summary>
    /// Returns an event for a given signature.
    /// </summary>
    public bool TryGetEvent<T>(out EventInstance<T> instance) {
        var id = EventId<T>.Id;

        if (m_eventInstances.TryGetValue(id, out var eventInstance)) {
            instance = (InvocationList<T>)eventInstance;
            return true;
        }

        instance = default;
        return false;
    }
}

public static class GameObjectEventsExtensions {

    /// <summary>
    /// Subscribes to the event on a GameObject. 
    /// </summary>
    public static void Subscribe<T>(this GameObject gameObject, EventHandler<T> handler) {
        gameObject.GetEvent<T>().Subscribe(handler);
    }

    /// <summary>
    /// Subscribes an event handler to the GameObject event at a specific index.
    /// </summary>
    public static void Subscribe<T>(this GameObject gameObject, EventHandler<T> handler, int index) {
        gameObject.GetEvent<T>().Subscribe(handler, index);
    }

    /// <summary>
    /// Unsubscribes from the event on a GameObject.
    /// </summary>
    public static void Unsubscribe<T>(this GameObject gameObject, EventHandler<T> handler) {
        // Unsubscribe and Raise add no component and create no event, so on an object without them
        // they do nothing.
        if (gameObject.TryGetComponent<GameObjectEvents>(out var events)
            && events.TryGetEvent<T>(out var eventObj)) {
            eventObj.Unsubscribe(handler);
        }
    }

    /// <summary>
    /// Raises the GameObject's event.
    /// </summary>
    public static void Raise<T>(this GameObject gameObject, T value) {
        if (gameObject.TryGetComponent<GameObjectEvents>(out var instance)) {
            // Resolves to the GameObjectEvents Raise extension below.
            instance.Raise(value);
        }
    }

    /// <summary>
    /// Raises the GameObjectEvent
    /// </summary>
    public static void Raise<T>(this GameObjectEvents events, in T evnt) {
        if (events.TryGetEvent<T>(out var instance)) {
            instance.Raise(evnt);
        }
    }

    /// <summary>
    /// Get the event instance for a given signature on a GameObject.
    /// </summary>
    public static EventInstance<T> GetEvent<T>(this GameObject gameObject) {
        var events = gameObject.GetOrAddComponent<GameObjectEvents>();
        return events.GetEvent<T>();
    }
}
