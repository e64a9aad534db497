using System;
using System.Collections.Generic;
using UnityEngine;

public class InvocationActionList : List<Action> {
    private State m_state;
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
            this.Insert((Math.Min(index, Count)), handler);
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
        int localCount = this.Count;
        for (int i = 0; i < localCount; i++) {
            this[i]();
        }
    }

    private enum State : int {
        None = 0,
        Running = 1,
        RunningDirty = 2,
    }
}
