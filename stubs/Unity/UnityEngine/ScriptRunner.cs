// Stand-in for the Unity engine's script scheduling (internal): life cycle messages, frame steps, deferred destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Calls script messages as the engine does; its steps are the update delegates of the default player loop.</summary>
    internal static class ScriptRunner
    {
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly Dictionary<Type, int> s_executionOrders = new Dictionary<Type, int>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<Object> s_destroyQueue = new List<Object>();

        /// <summary>Adds a script to the update list, ordered by [DefaultExecutionOrder] then by creation.</summary>
        internal static void Register(MonoBehaviour behaviour)
        {
            int order = ExecutionOrder(behaviour.GetType());
            int index = s_behaviours.Count;
            // Walking back only past scripts of a higher order puts a new script after all scripts
            // of its own order, so scripts with equal order run in creation order here, whereas
            // Unity guarantees no order among them.
            while (index > 0 && ExecutionOrder(s_behaviours[index - 1].GetType()) > order)
            {
                index--;
            }
            s_behaviours.Insert(index, behaviour);
        }

        private static int ExecutionOrder(Type type)
        {
            if (!s_executionOrders.TryGetValue(type, out int order))
            {
                DefaultExecutionOrder attribute = (DefaultExecutionOrder)Attribute.GetCustomAttribute(type, typeof(DefaultExecutionOrder), true);
                order = attribute != null ? attribute.order : 0;
                s_executionOrders.Add(type, order);
            }
            return order;
        }

        private static MethodInfo FindMessage(Type type, string name)
        {
            if (!s_messages.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                {
                    // Only parameterless methods are found, so a message that Unity calls with an
                    // argument, such as OnApplicationPause(bool), never runs here.
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (method != null)
                    {
                        break;
                    }
                }
                s_messages.Add((type, name), method);
            }
            return method;
        }

        /// <summary>Calls the parameterless message if the script has it; exceptions are logged, as Unity does.</summary>
        internal static void SendMessage(Object target, string name)
        {
            MethodInfo method = FindMessage(target.GetType(), name);
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
                // Here any message that returns an IEnumerator is started as a coroutine, whereas
                // Unity allows this for Start but not for Awake or Update.
                if (result is IEnumerator routine && target is MonoBehaviour behaviour)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e, target);
            }
        }

        internal static void AwakeAndEnable(MonoBehaviour behaviour)
        {
            if (!behaviour.m_awoken)
            {
                behaviour.m_awoken = true;
                SendMessage(behaviour, "Awake");
            }
            UpdateEnabledState(behaviour);
        }

        /// <summary>Runs OnEnable/OnDisable when the effective enabled state of an awoken script changed.</summary>
        internal static void UpdateEnabledState(MonoBehaviour behaviour)
        {
            if (!behaviour.m_awoken || behaviour.m_destroyed)
            {
                return;
            }
            bool enabled = behaviour.isActiveAndEnabled;
            if (enabled && !behaviour.m_onEnableCalled)
            {
                behaviour.m_onEnableCalled = true;
                SendMessage(behaviour, "OnEnable");
            }
            else if (!enabled && behaviour.m_onEnableCalled)
            {
                behaviour.m_onEnableCalled = false;
                SendMessage(behaviour, "OnDisable");
            }
        }

        /// <summary>The hierarchy of the object became active: Awake and OnEnable per script.</summary>
        internal static void Activate(GameObject gameObject)
        {
            foreach (Component component in gameObject.m_components.ToArray())
            {
                if (component is MonoBehaviour behaviour && gameObject.activeInHierarchy && !behaviour.m_destroyed)
                {
                    AwakeAndEnable(behaviour);
                }
            }
            foreach (Transform child in gameObject.m_transform.m_children.ToArray())
            {
                if (child.m_gameObject.activeInHierarchy)
                {
                    Activate(child.m_gameObject);
                }
            }
        }

        /// <summary>The hierarchy of the object became inactive: OnDisable, and coroutines stop.</summary>
        internal static void Deactivate(GameObject gameObject)
        {
            foreach (Component component in gameObject.m_components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    behaviour.StopAllCoroutines();
                    UpdateEnabledState(behaviour);
                }
            }
            foreach (Transform child in gameObject.m_transform.m_children.ToArray())
            {
                if (child.m_gameObject.m_activeSelf)
                {
                    Deactivate(child.m_gameObject);
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!s_destroyQueue.Contains(obj))
            {
                s_destroyQueue.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                if (gameObject.activeInHierarchy)
                {
                    gameObject.m_activeSelf = false;
                    Deactivate(gameObject);
                }
                SendDestroyMessages(gameObject);
                Transform transform = gameObject.m_transform;
                if (transform.m_parent != null)
                {
                    transform.m_parent.m_children.Remove(transform);
                }
                else
                {
                    gameObject.m_scene?.m_roots.Remove(gameObject);
                }
                MarkTreeDestroyed(gameObject);
            }
            else if (obj is Transform transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.", transform);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour behaviour)
                {
                    behaviour.StopAllCoroutines();
                    if (behaviour.m_onEnableCalled)
                    {
                        behaviour.m_onEnableCalled = false;
                        SendMessage(behaviour, "OnDisable");
                    }
                    if (behaviour.m_awoken)
                    {
                        SendMessage(behaviour, "OnDestroy");
                    }
                    s_behaviours.Remove(behaviour);
                }
                component.m_gameObject.m_components.Remove(component);
                component.MarkDestroyed();
            }
            else
            {
                if (obj is ScriptableObject)
                {
                    SendMessage(obj, "OnDisable");
                    SendMessage(obj, "OnDestroy");
                }
                obj.MarkDestroyed();
            }
        }

        private static void SendDestroyMessages(GameObject gameObject)
        {
            foreach (Component component in gameObject.m_components.ToArray())
            {
                if (component is MonoBehaviour behaviour && behaviour.m_awoken)
                {
                    SendMessage(behaviour, "OnDestroy");
                }
            }
            foreach (Transform child in gameObject.m_transform.m_children.ToArray())
            {
                SendDestroyMessages(child.m_gameObject);
            }
        }

        private static void MarkTreeDestroyed(GameObject gameObject)
        {
            foreach (Component component in gameObject.m_components)
            {
                if (component is MonoBehaviour behaviour)
                {
                    behaviour.StopAllCoroutines();
                    s_behaviours.Remove(behaviour);
                }
                component.MarkDestroyed();
            }
            foreach (Transform child in gameObject.m_transform.m_children)
            {
                MarkTreeDestroyed(child.m_gameObject);
            }
            gameObject.MarkDestroyed();
        }

        /// <summary>Forgets every object without any callback (fresh world).</summary>
        internal static void ResetWorld()
        {
            foreach (Object obj in new List<Object>(Object.s_live.Values))
            {
                obj.MarkDestroyed();
            }
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_destroyQueue.Clear();
        }

        /// <summary>Start runs once, before the first FixedUpdate/Update/LateUpdate of an enabled script.</summary>
        private static void RunPendingStarts(MonoBehaviour[] behaviours)
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.m_started && !behaviour.m_destroyed && behaviour.m_onEnableCalled)
                {
                    behaviour.m_started = true;
                    SendMessage(behaviour, "Start");
                }
            }
        }

        private static void RunMessage(string name)
        {
            MonoBehaviour[] behaviours = s_behaviours.ToArray();
            RunPendingStarts(behaviours);
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.m_started && !behaviour.m_destroyed && behaviour.m_onEnableCalled)
                {
                    SendMessage(behaviour, name);
                }
            }
        }

        internal static void FixedUpdateStep()
        {
            RunMessage("FixedUpdate");
        }

        internal static void UpdateStep()
        {
            RunMessage("Update");
        }

        internal static void LateUpdateStep()
        {
            RunMessage("LateUpdate");
        }

        /// <summary>Resumes coroutines waiting for a frame, for WaitForSeconds or for an AsyncOperation.</summary>
        internal static void CoroutineStep()
        {
            ResumeWaiting(Coroutine.WaitKind.NextFrame);
        }

        internal static void FixedCoroutineStep()
        {
            ResumeWaiting(Coroutine.WaitKind.FixedUpdate);
        }

        /// <summary>The frame renders (each camera's onPreCull, then OnGUI with Layout, a MouseUp while Drawn.Click is set, and Repaint), then end-of-frame waits resume.</summary>
        internal static void EndOfFrameStep()
        {
            Camera.RenderAll();
            foreach (MonoBehaviour behaviour in s_behaviours.ToArray())
            {
                if (behaviour.m_started && !behaviour.m_destroyed && behaviour.m_onEnableCalled)
                {
                    // Unity sends OnGUI one event for each real input, while here each frame gets
                    // only Layout and Repaint, plus one MouseUp while Drawn.Click is set.
                    foreach (EventType type in Drawn.Click == null ? new[] { EventType.Layout, EventType.Repaint } : new[] { EventType.Layout, EventType.MouseUp, EventType.Repaint })
                    {
                        Event.current = new Event { type = type };
                        SendMessage(behaviour, "OnGUI");
                    }
                    Event.current = null;
                }
            }
            ResumeWaiting(Coroutine.WaitKind.EndOfFrame);
        }

        private static void ResumeWaiting(Coroutine.WaitKind kind)
        {
            foreach (Coroutine coroutine in s_coroutines.ToArray())
            {
                if (coroutine.IsReady(kind))
                {
                    coroutine.Resume();
                }
            }
        }

        /// <summary>Destroys the objects given to Object.Destroy during the frame.</summary>
        internal static void DestroyStep()
        {
            for (int i = 0; i < s_destroyQueue.Count; i++)
            {
                if (s_destroyQueue[i])
                {
                    DestroyNow(s_destroyQueue[i]);
                }
            }
            s_destroyQueue.Clear();
        }
    }
}
