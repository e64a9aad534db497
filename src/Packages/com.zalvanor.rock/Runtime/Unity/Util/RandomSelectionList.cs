using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enumerates a random selection of a given number of items from a list, keeping each item at most once.
/// </summary>
public struct RandomSelectionEnumerator<T> : IEnumerator<T>
{
	IList<T> m_items;
	int m_selectionCount;
	int m_available;

	public T Current => m_items[m_available];

	public RandomSelectionEnumerator(IList<T> items, int selectionCount)
	{
		m_items = items;
		m_available = items.Count;
		m_selectionCount = Math.Min(selectionCount, m_available);
	}

	object IEnumerator.Current => Current;

	public RandomSelectionEnumerator<T> GetEnumerator() => this;

	public bool MoveNext()
	{
		while (m_selectionCount > 0)
		{
			if (UnityEngine.Random.Range(0, m_available--) < m_selectionCount)
			{
				m_selectionCount--;
				return true;
			}
		}
		return false;
	}

	void IDisposable.Dispose()
	{
	}

	void IEnumerator.Reset()
	{
		throw new NotSupportedException();
	}
}
