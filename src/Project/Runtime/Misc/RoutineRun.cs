using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Allows to run any <see langword="yield return"/> type with a <see cref="Func{TResult}"/>. Returning <see langword="null"/> will stop the routine.
/// </summary>
public sealed class RoutineRun : IEnumerator, IDisposable
{
    public static readonly object YieldBreak = new object();

    private MonoBehaviour m_owner;
    private Func<object> m_action;
    private object m_current;

    object IEnumerator.Current => m_current;

    /// <inheritdoc cref="m_current"/>
    public object Current => m_current;

    /// <summary>
    /// Determines if the action has returned <see langword="null"/> and therefore the routine has stopped.
    /// </summary>
    public bool IsRunning { get => m_current != YieldBreak; set => SetIsRunning(value); }

    /// <inheritdoc cref="m_action"/>
    public Func<object> Action => m_action;

    public RoutineRun(MonoBehaviour owner, Func<object> action)
    {
        m_owner = owner;
        m_action = action;
        m_current = YieldBreak;
    }

    /// <summary>
    /// Stops the routine if it has already been started. This includes resetting <see cref="IsRunning"/>.
    /// </summary>
    public void Stop()
    {
        if (m_current != YieldBreak)
        {
            m_owner.StopCoroutine(this);

            m_current = YieldBreak;
        }
    }

    /// <summary>
    /// Forcefully stops and starts the routine.
    /// </summary>
    public void Restart()
    {
        Stop();

        m_owner.StartCoroutine(this);
    }

    /// <summary>
    /// Forcefully stops and starts the routine using a new <see cref="Action"/>.
    /// </summary>
    public void Restart(Func<object> action)
    {
        Reset(action);

        m_owner.StartCoroutine(this);
    }

    /// <summary>
    /// Stops and assigns a new <paramref name="action"/> without starting the routine.
    /// </summary>
    public void Reset(Func<object> action)
    {
        Stop();

        if (action != null)
        {
            m_action = action;
        }
    }

    private void SetIsRunning(bool shouldRun)
    {
        if (!shouldRun)
        {
            Stop();

            return;
        }

        if (!IsRunning)
        {
            Restart();
        }
    }

    #region Coroutine
    void IDisposable.Dispose()
    {

    }

    bool IEnumerator.MoveNext()
    {
        m_current = m_action();

        return m_current != YieldBreak;
    }

    void IEnumerator.Reset()
    {
        throw new NotSupportedException();
    }
    #endregion
}
