using System;
using System.Collections;
using UnityEngine;
using Rock.Unity;

/// <summary>
/// Allows to run any <see cref="YieldInstruction"/> with a <see cref="Action"/>.
/// </summary>
public sealed class Routine : IEnumerator, IDisposable
{
    private static readonly object m_finished = new object();

    private object m_yieldInstruction;
    private MonoBehaviour m_owner;
    private Action m_action;
    private object m_current;
    private bool m_started;

    object IEnumerator.Current => m_current;

    /// <summary>
    /// Determines if this <see cref="Routine"/> has already started.
    /// </summary>
    public bool HasStarted => m_started;

    /// <summary>
    /// Determines if this <see cref="Routine"/> has already started and is not finished.
    /// </summary>
    public bool IsRunning => m_started && m_current != m_finished;

    /// <inheritdoc cref="m_action"/>
    public Action Action => m_action;

    /// <summary>
    /// Returns or assigns the next <see cref="YieldInstruction"/> to execute.
    /// </summary>
    public object YieldInstruction
    {
        get => m_yieldInstruction;
        set => SetYieldInstruction(value);
    }

    public Routine(MonoBehaviour owner, Action action, object yieldInstruction)
    {
        m_yieldInstruction = yieldInstruction;
        m_owner = owner;
        m_action = action;
        m_current = null;
    }

    public static Routine CreateEndOfFrame(MonoBehaviour owner, Action action)
    {
        return new Routine(owner, action, Yield.WaitForEndOfFrame);
    }

    /// <summary>
    /// Stops the routine if it has already been started and is still running.
    /// </summary>
    public void Stop()
    {
        if (m_started)
        {
            m_owner.StopCoroutine(this);

            m_current = null;
            m_started = false;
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
    /// Forcefully stops and starts the routine using new parameters.
    /// </summary>
    public void Restart(Action action, YieldInstruction yieldInstruction)
    {
        Reset(action, yieldInstruction);

        m_owner.StartCoroutine(this);
    }

    /// <summary>
    /// Stops and assigns new parameters to the routine without starting it.
    /// </summary>
    public void Reset(Action action, YieldInstruction yieldInstruction)
    {
        Stop();

        if (action != null)
        {
            m_action = action;
        }

        if (yieldInstruction != null)
        {
            m_yieldInstruction = yieldInstruction;
        }
    }

    /// <summary>
    /// Sets the <see cref="YieldInstruction"/>.
    /// </summary>
    public void SetYieldInstruction(object yieldInstruction)
    {
        m_yieldInstruction = yieldInstruction;
    }

    #region Coroutine
    void IDisposable.Dispose()
    {

    }

    bool IEnumerator.MoveNext()
    {
        if (!m_started)
        {
            m_started = true;
            m_current = m_yieldInstruction;

            return true;
        }

        if (m_current != m_finished)
        {
            m_current = m_finished;

            m_action();
        }

        return false;
    }

    void IEnumerator.Reset()
    {
        throw new NotSupportedException();
    }
    #endregion
}
