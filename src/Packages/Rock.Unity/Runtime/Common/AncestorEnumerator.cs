/*
 * Enumerates a GameObject's transform and then each ancestor up the parent chain, ending when a
 * parent is null. The struct is its own enumerable, so foreach works on a value copy and leaves
 * the original untouched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public struct AncestorEnumerator : IEnumerator<Transform>, IEnumerable<Transform>
{
	private Transform m_obj;
	private bool m_started;

	// Iterators
	public Transform Current => m_obj;

	// Debug fields
	private Transform[] DebugValues => this.ToArray();

	object IEnumerator.Current => Current;

	public AncestorEnumerator(GameObject obj)
	{
		m_obj = obj.transform;
		m_started = false;
	}

	public bool MoveNext()
	{
		// The first call yields the starting transform itself without moving up.
		if (m_started == false)
		{
			m_started = true;
			return true;
		}

		m_obj = m_obj.parent;
		return m_obj != null;
	}

	public AncestorEnumerator GetEnumerator() => this;
	void IDisposable.Dispose() { /* Method not needed. */ }
	void IEnumerator.Reset() => throw new NotSupportedException();
	IEnumerator<Transform> IEnumerable<Transform>.GetEnumerator() => GetEnumerator();
	IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
