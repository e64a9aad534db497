/*
 * Yields the component of type T on each direct child using TryGetComponent. Children without one
 * are skipped, and each child contributes at most one result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public struct ChildComponentEnumerator<T> : IEnumerator<T>, IEnumerable<T>
{
	private Transform m_transform;
	private int m_childIndex;
	private T m_current;

	// Iterators
	public T Current => m_current;
	object IEnumerator.Current => Current;

	// Constructor
	public ChildComponentEnumerator(Transform transform)
	{
		m_transform = transform;
		// Starts before the first child because MoveNext pre-increments.
		m_childIndex = -1;
		m_current = default;
	}

	// Interface members
	public bool MoveNext()
	{
		while (++m_childIndex < m_transform.childCount)
		{
			if (m_transform.GetChild(m_childIndex).TryGetComponent(out m_current))
			{
				return true;
			}
		}

		return false;
	}

	// Extensions
	public ChildComponentEnumerator<T> GetEnumerator() => this;
	void IDisposable.Dispose() { /* Method not needed. */ }
	/// <summary>
	/// Reset rewinds the index only; Current keeps the last component until the next MoveNext.
	/// </summary>
	void IEnumerator.Reset() => m_childIndex = -1;
	IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();
	IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
