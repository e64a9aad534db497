/*
 * Yields each set bit among the lowest six of an AxisFlags value as its own single-bit value,
 * lowest first. For a value of 5 it yields 1, then 4, and any higher bits are ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public struct AxisFlagsEnumerator : IEnumerator<AxisFlags>, IEnumerable<AxisFlags>
{
	private int m_flags;
	private int m_index;

	public AxisFlags Current => (AxisFlags)(m_flags & (1 << m_index));

	object IEnumerator.Current => Current;

	public AxisFlagsEnumerator(AxisFlags flags)
	{
		m_flags = (int)flags;
		m_index = -1;
	}

	public bool MoveNext()
	{
		while (++m_index < 6)
		{
			if (Current != 0)
			{
				return true;
			}
		}

		return false;
	}

	private AxisFlagsEnumerator GetEnumerator() => this;
	IEnumerator<AxisFlags> IEnumerable<AxisFlags>.GetEnumerator() => GetEnumerator();
	IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	void IEnumerator.Reset() => m_index = -1;
	void IDisposable.Dispose() { /* Method not needed. */ }
}
