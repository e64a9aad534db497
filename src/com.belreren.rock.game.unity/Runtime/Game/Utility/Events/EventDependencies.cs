/*
 * Declares concrete, serializable UnityEvent subclasses for six argument types so Unity can
 * serialize typed events.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class BoolEvent : UnityEvent<bool> { }

[Serializable]
public class FloatEvent : UnityEvent<float> { }

[Serializable]
public class GameObjectEvent : UnityEvent<GameObject> { }

[Serializable]
public class IntEvent : UnityEvent<int> { }

/// <summary>
/// Qualified because System.Object is also in scope.
/// </summary>
[Serializable]
public class ObjectEvent : UnityEvent<UnityEngine.Object> { }

[Serializable]
public class StringEvent : UnityEvent<string> { }
