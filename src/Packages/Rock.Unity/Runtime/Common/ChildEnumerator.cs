/*
 * Iterates the direct children of a transform, skipping null entries. Current calls GetChild on
 * every access rather than caching, so it reflects the live hierarchy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public struct ChildEnumerator : IEnumerator<Transform>, IEnumerable<Transform>
{
	private Transform m_obj;
	private int m_childIndex;

	// Iterators
	public Transform Current => m_obj.GetChild(m_childIndex);
	object IEnumerator.Current => Current;

	// Debug fields
	private Transform[] DebugValues => this.ToArray();

	// Constructor
	public ChildEnumerator(Transform obj)
	{
		m_obj = obj;
		m_childIndex = -1;
	}

	// Interface members
	public bool MoveNext()
	{
		// Advancing first means a fresh enumerator at -1 starts at child 0, and a repeated call
		// moves past the previous child.
		m_childIndex++;
		while (m_childIndex < m_obj.childCount)
		{
			if (Current != null)
			{
				return true;
			}

			m_childIndex++;
		}

		return false;
	}

	// Extensions
	public ChildEnumerator GetEnumerator() => this;
	void IDisposable.Dispose() { /* Method not needed. */ }
	void IEnumerator.Reset() => m_childIndex = -1;
	IEnumerator<Transform> IEnumerable<Transform>.GetEnumerator() => GetEnumerator();
	IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
