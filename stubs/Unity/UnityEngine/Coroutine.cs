// Stand-in for the Unity engine's UnityEngine.Coroutine: only the members that src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A running coroutine: a stack of enumerators (nested ones run as sub-coroutines) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum WaitKind
        {
            None,
            NextFrame,
            FixedUpdate,
            EndOfFrame,
            Coroutine,
        }

        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        private readonly List<Coroutine> m_waiters = new List<Coroutine>();
        private WaitKind m_waitKind;
        private int m_waitFrame;
        private double m_waitUntil;
        private AsyncOperation m_waitOperation;
        private bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
            m_stack.Push(routine);
            ScriptRunner.s_coroutines.Add(this);
        }

        /// <summary>True when the coroutine waits for this kind of step and its condition holds.</summary>
        internal bool IsReady(WaitKind kind)
        {
            if (m_done || m_waitKind != kind)
            {
                return false;
            }
            if (kind != WaitKind.NextFrame)
            {
                return true;
            }
            return m_waitFrame < Time.frameCount && Time.s_time >= m_waitUntil && (m_waitOperation == null || m_waitOperation.isDone);
        }

        /// <summary>Runs the coroutine until its next yield.</summary>
        internal void Resume()
        {
            m_waitKind = WaitKind.None;
            m_waitOperation = null;
            m_waitUntil = 0;
            while (!m_done)
            {
                IEnumerator top = m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, m_owner);
                    Stop();
                    return;
                }
                if (m_done)
                {
                    return;
                }
                if (!moved)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    m_stack.Push(nested);
                    continue;
                }
                if (current is Coroutine other)
                {
                    if (other.m_done)
                    {
                        continue;
                    }
                    m_waitKind = WaitKind.Coroutine;
                    other.m_waiters.Add(this);
                    return;
                }
                if (current is AsyncOperation operation && operation.isDone)
                {
                    continue;
                }
                m_waitOperation = current as AsyncOperation;
                if (current is WaitForSeconds seconds)
                {
                    m_waitUntil = Time.s_time + seconds.m_Seconds;
                }
                m_waitKind = current is WaitForFixedUpdate ? WaitKind.FixedUpdate : current is WaitForEndOfFrame ? WaitKind.EndOfFrame : WaitKind.NextFrame;
                m_waitFrame = Time.frameCount;
                return;
            }
        }

        /// <summary>Ends the coroutine; coroutines waiting for it continue at once.</summary>
        internal void Stop()
        {
            if (m_done)
            {
                return;
            }
            m_done = true;
            m_owner.m_coroutines.Remove(this);
            ScriptRunner.s_coroutines.Remove(this);
            foreach (Coroutine waiter in m_waiters)
            {
                if (!waiter.m_done && waiter.m_waitKind == WaitKind.Coroutine)
                {
                    waiter.Resume();
                }
            }
            m_waiters.Clear();
        }
    }
}
