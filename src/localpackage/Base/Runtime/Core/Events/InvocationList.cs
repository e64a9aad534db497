/*
 * Lets handlers subscribe and unsubscribe while the list is being invoked: removals during a run
 * leave a placeholder so positions hold, inserts shift the loop's position and end, and nested
 * Invoke calls keep the outer loop's place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InvocationActionList : List<Action> {
    private State m_state;
    private int m_index;
    private int m_count;
    /// <summary>
    /// One shared placeholder, so RemoveAll can find every slot freed during a run.
    /// </summary>
    private static readonly Action m_emptyAction = () => { return; };

    public InvocationActionList() : base() {
    }

    public InvocationActionList(int capacity) : base(capacity) {
    }

    public void Subscribe(Action handler) {
        this.Add(handler);
    }

    public void Subscribe(Action handler, int index) {
        if (index < 0) {
            this.Add(handler);
        } else {
            index = Math.Min(index, Count);
            this.Insert(index, handler);
            // At m_index 2 with m_count 5, inserting at 1 gives m_count 6 and m_index 3, so the
            // current handler is not rerun and the new one waits for the next Invoke.
            if (index < m_count) {
                m_count++;
                if (index <= m_index) {
                    m_index++;
                }
            }
        }
    }

    public bool Unsubscribe(Action handler) {

        if (m_state == State.None) {
            return base.Remove(handler);
        }

        int index = this.IndexOf(handler);
        if (index >= 0) {
            this[index] = m_emptyAction;
            m_state = State.RunningDirty;
            return true;
        }
        return false;
    }

    public void Invoke() {
        if (m_state == State.None)
        {
            try
            {
                m_state = State.Running;
                ProcessHandlers();
            }
            finally
            {
                if (m_state == State.RunningDirty)
                {
                    // Runs in finally, so placeholders are removed even when a handler throws.
                    this.RemoveAll((s) => s == m_emptyAction);
                }

                m_state = State.None;
            }    
        }
        else {
            ProcessHandlers();
        }
    }

    private void ProcessHandlers() { 
        int index = m_index, count = m_count;
        for (m_index = 0, m_count = this.Count; m_index < m_count; m_index++) {
            this[m_index]();
        }
        m_index = index;
        m_count = count;
    }

    private enum State : int {
        None = 0,
        Running = 1,
        RunningDirty = 2,
    }
}
