/*
 * A handler list that stays consistent when handlers subscribe or unsubscribe during an Invoke,
 * including nested ones. Removed handlers become a no-op placeholder during a run and are purged
 * when the outermost Invoke ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class InvocationList<T> : List<EventHandler<T>>, IFormattable
{
	private static readonly EventHandler<T> m_emptyAction = _ignored => { };

	private State m_state;
	private int m_index;
	private int m_count;

	public InvocationList() { }
	public InvocationList(int capacity) : base(capacity) { }

	public void Subscribe(EventHandler<T> handler)
	{
		Add(handler);
	}

	public void Subscribe(EventHandler<T> handler, int index)
	{
		if (index < 0)
			Add(handler);
		else
		{
			index = Math.Min(index, Count);
			Insert(index, handler);
			// An insert before the loop bound raises the bound. An insert at or before the current
			// index shifts that index, so the current handler does not run twice.
			if (index < m_count)
			{
				m_count++;
				if (index <= m_index)
					m_index++;
			}
		}
	}

	public bool Unsubscribe(EventHandler<T> handler)
	{
		if (m_state == State.None)
			return Remove(handler);

		int index = IndexOf(handler);
		if (index >= 0)
		{
			this[index] = m_emptyAction;
			m_state = State.RunningDirty;
			return true;
		}

		return false;
	}

	public void Invoke(in T value)
	{
		if (m_state == State.None)
		{
			try
			{
				m_state = State.Running;
				ProcessHandlers(value);
			}
			finally
			{
				if (m_state == State.RunningDirty)
					RemoveAll(handler => handler == m_emptyAction);
				m_state = State.None;
			}
		}
		else
		{
			ProcessHandlers(value);
		}
	}

	private void ProcessHandlers(in T value)
	{
		// Saving and restoring the loop position lets a nested Invoke run every handler, after
		// which the outer loop resumes where it was.
		int index = m_index, count = m_count;
		for (m_index = 0, m_count = Count; m_index < m_count; m_index++)
			this[m_index](value);
		m_index = index;
		m_count = count;
	}

	public string ToString(string format, IFormatProvider formatProvider)
	{
		return format == "E" ? typeof(T).Name : ToString();
	}

	private enum State
	{
		None,
		Running,
		RunningDirty
	}
}
