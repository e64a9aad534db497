using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Rock
{
	/// <summary>
	/// Enumerator of a curve's lines
	/// </summary>
	public struct CurveLineEnumerator : IEnumerator<CurveLineEnumerator.Line>, IEnumerable<CurveLineEnumerator.Line>
	{
		/// <summary>
		/// A single line of a tessellated curve
		/// </summary>
		public struct Line
		{
			public Vector3 Start;
			public Vector3 End;
			
			public Line(Vector3 start, Vector3 end)
			{
				Start = start;
				End = end;
			}
		}
		
		public readonly Curve Curve;
		public readonly float Step;

		private Vector3 m_lastPoint;
		private Vector3 m_currentPoint;
		private float m_distance;
		
		public float Distance => m_distance;
		
		public Line Current => new Line(m_lastPoint,m_currentPoint);
		object IEnumerator.Current => Current;

		public CurveLineEnumerator(Curve curve, float step)
		{
			Curve = curve;
			// The sign is discarded, and Step must be nonzero for enumeration to end on a curve
			// with positive Length.
			Step = Mathf.Abs(step);
			m_distance = 0;
			m_lastPoint = default;
			// The current point starts at the curve start, so the first line runs from there to
			// the first step.
			m_currentPoint = Curve.GetPoint(0);
		}

		public bool MoveNext()
		{
			if (m_distance < Curve.Length)
			{
				// The last step is clamped to Length so the final line ends exactly at
				// EndPosition. Example: Length 10 and step 4 give lines ending at 4, 8 and 10. A
				// zero-length curve yields no lines.
				m_distance = Math.Min(m_distance + Step, Curve.Length);
				m_lastPoint = m_currentPoint;
				m_currentPoint = Curve.GetPoint(m_distance);
				return true;
			}
            
			return false;
		}

		/// <summary>
		/// This returns a copy of the struct, so a foreach does not advance this instance.
		/// </summary>
		public CurveLineEnumerator GetEnumerator() => this;

		void IEnumerator.Reset()
		{
			m_distance = 0;
			m_lastPoint = default;
			m_currentPoint = Curve.GetPoint(0);
		}

		void IDisposable.Dispose()
		{}

		IEnumerator<Line> IEnumerable<Line>.GetEnumerator() => GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
	
	/// <summary>
	/// Enumerator of a curve's points
	/// </summary>
	public struct CurvePointEnumerator : IEnumerator<Vector3>, IEnumerable<Vector3>
	{
		public readonly Curve Curve;
		public readonly float Step;
		
		float m_distance;
		
		public float Distance => m_distance;
		public Vector3 Current => Curve.GetPoint(m_distance);
		
		/// <returns>An enumerator that returns the start-finish of each segment of the curve</returns>
		public CurveLineEnumerator Segments => new CurveLineEnumerator(Curve, Step);
		
		object IEnumerator.Current => Current;

		public CurvePointEnumerator(Curve curve, float step)
		{
			Curve = curve;
			Step = Mathf.Abs(step);
			// This starts one step before zero so the first MoveNext lands on the start point.
			// Example: Length 10 and step 4 yield 0, 4, 8 and 10. A zero-length curve yields just
			// the start.
			m_distance = -Step;
		}

		public bool MoveNext()
		{
			if (m_distance < Curve.Length)
			{
				m_distance = Math.Min(m_distance + Step, Curve.Length);
				return true;
			}
            
			return false;
		}

		public CurvePointEnumerator GetEnumerator() => this;

		void IEnumerator.Reset() => m_distance = -Step;
		void IDisposable.Dispose() {}
		IEnumerator<Vector3> IEnumerable<Vector3>.GetEnumerator() => GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
	
	/// <summary>
	/// Describes a path that connects two directional positions together using two segments.
	/// Can be used to create a line and arc connecting two points together.
	/// </summary>
	public struct DualSegment
	{
		/// <summary>
		/// The first segment
		/// </summary>
		public Curve.Segment FirstSegment;
		
		/// <summary>
		/// The second segment
		/// </summary>
		public Curve.Segment SecondSegment;
		
		/// <summary>
		/// The combined length of both segments
		/// </summary>
		public float Length => FirstSegment.Length + SecondSegment.Length;

		/// <summary>
		/// Obtain a point along the path as well as its normal at that point.
		/// </summary>
		public Vector3 Interpolate(float t, out Vector3 tangent)
		{
			var d        = t * Length;
			Curve.GetPosition(FirstSegment, d, out var pos, out tangent);
			// A distance exactly at the first segment's end stays on it. A t outside [0,1]
			// extrapolates past either end.
			if (d > FirstSegment.Length)
			{
				Curve.GetPosition(SecondSegment, d - FirstSegment.Length, out pos, out tangent);
			}
			return pos;
		}

		/// <summary>
		/// Creates a dual segment that consists of a line and arc between two points and
		/// two tangents describing some direction they come from.
		/// </summary>
		public static DualSegment CreateLineAndArc(in Vector3 p0, in Vector3 t0, in Vector3 p1, in Vector3 t1)
		{
			var closest = Collisions.ClosestPointBetweenLines(p0,t0,p1,t1);
			float d0, d1;
			var result   = new DualSegment();
			Vector3 normal;
			
			// Construct an arc from two (up to four) different points
			// on a line to an end point. Start by finding the line that
			// intersects the two points
			// (using their tangent directions as line directions)
			
			d0 = (p0 - closest).magnitude;
			d1 = (p1 - closest).magnitude;
			
			// Get the plane normal of the arc from both tangents
			normal = Vector3.Cross(t0, t1);

			var normalized = normal.normalized;
			// A normalized vector is either unit length or zero when the cross product is too
			// small to normalize. The 0.1 threshold therefore separates only parallel tangents
			// from all others.
			if (normalized.sqrMagnitude < 0.1f)
			{
				// we have a straight line, just yeet a line in
				var diff = (p1 - p0).normalized;
				result.FirstSegment = new Curve.Segment(Vector3.Distance(p0,p1),Vector3.up,p0,diff);
				// The second segment has zero length so Length and Interpolate still work on a
				// single line.
				result.SecondSegment = new Curve.Segment(0,Vector3.up,p1,diff);
			}
			else if (d0 > d1)
			{
				// if the first point comes at the same time or before, the arc must arrive at the end point,
				// and we must find out when we need to switch
				// from a line to an arc to do so
				var d = d0 - d1;
				// Tangent lengths from a point to a circle are equal, so the line uses up the
				// difference d0 - d1 first. That leaves the line's end and p1 equally far from the
				// tangent lines' closest point.
				result.FirstSegment = new Curve.Segment(d,normalized,p0,t0);
				var intersection = p0 + t0 * d;
				Curve.CreateArc(intersection,p1,t0,t1,out result.SecondSegment);
			} 
			else
			{
				// if the first point comes after, and a position where the arc geometry intersects
				// with the endpoint can be obtained with only one line
				var d = d1 - d0;
				// This is the same balance with the line at the end, backing off from p1 along t1.
				var position = p1 - t1 * d;
				result.SecondSegment = new Curve.Segment(d,normalized,position,t1);
				Curve.CreateArc(p0, position, t0, t1, out result.FirstSegment);
			}

			return result;
		}
	}
}
