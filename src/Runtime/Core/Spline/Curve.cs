using System;
using UnityEngine;

namespace Rock
{
	/// <summary>
	/// Represents a curve that is a linear concatenation of line segments and circular arcs.
	/// Each segment is a circular arc with <see cref="Segment.Angle"/> of zero (flat and circular have the same representation).
	/// Intersection analysis against the curve considers it infinitely extended from either end.
	/// Tessellation methods interpolate only from 0 to <see cref="Length"/>.
	/// </summary>
	public class Curve
	{
		/// <summary>
		/// A circular segment of a curve
		/// </summary>
		public struct Segment
		{
			/// <summary>
			/// The angle of the circle arc, positive counter-clockwise,
			/// negative clockwise. So an angle of -pi/2 means the arc
			/// is a quarter circle traveled clockwise.
			///
			/// The angle of zero means the curve segment is a line. The sign
			/// of the radius in that case represents which direction takes the
			/// line's normal, with positive being counter-clockwise from
			/// the perspective of the normal's direction.
			/// </summary>
			public float Angle;
			
			/// <summary>
			/// The length of the arc
			/// </summary>
			public float Length;
			
			/// <summary>
			/// Normal of the arc, pointing at the curvature axis of the circle
			/// </summary>
			public Vector3 Normal;
			
			/// <summary>
			/// Start position of the arc
			/// </summary>
			public Vector3 StartPosition;
			
			/// <summary>
			/// Start direction of the arc
			/// </summary>
			public Vector3 StartDirection;

			/// <summary>
			/// The radius of the circle defined by <see cref="Length"/> and <see cref="Angle"/>.
			/// </summary>
			public float Radius => Length / Angle;
			
			/// <summary>
			/// Whether this segment is a line
			/// </summary>
			public bool IsLine => Curve.IsLine(Angle);
			
			/// <summary>
			/// The 3D position of the circle center of this arc
			/// </summary>
			public Vector3 CircleCenter => StartPosition + Vector3.Cross(Normal, StartDirection) * Radius;

			/// <summary>
			/// Constructs a new arc.
			/// </summary>
			public Segment(float angle, float length, Vector3 normal, Vector3 startPosition, Vector3 startDirection)
			{
				Angle          = angle;
				Length         = length;
				// These are stored at unit length, so distances along StartDirection are world
				// units and GetPosition's rotation is not scaled.
				Normal         = normal.normalized;
				StartPosition  = startPosition;
				StartDirection = startDirection.normalized;
			}
			
			/// <summary>
			/// Constructs a new line.
			/// </summary>
			public Segment(float length, Vector3 normal, Vector3 startPosition, Vector3 startDirection)
					: this(0f,length,normal,startPosition,startDirection)
			{}
		}

		/// <summary>
		/// The threshold of the angle between a line and circular arc.
		/// After this threshold, a segment is considered a full line.
		/// </summary>
		public const float AngleThreshold = 0.0001f;

		private Segment[] m_segments;
		private int       m_segmentCount;
		private float     m_length;
		/// <summary>
		/// This holds appended length only. Prepended length goes into m_length alone, so
		/// NegativeLength equals the total prepended. Example: AddLine(10) then PrependLine(3)
		/// gives Length 13, PositiveLength 10 and NegativeLength 3.
		/// </summary>
		private float     m_positiveLength;

		private Vector3 m_startPosition;
		private Vector3 m_startDirection;
		private Vector3 m_endPosition;
		private Vector3 m_endDirection;

		/// <summary>
		/// Read-only access to the segments of this curve
		/// </summary>
		public Segment[] Segments => m_segments;

		/// <summary>
		/// The amount of segments in this curve
		/// </summary>
		public int SegmentCount => m_segmentCount;

		/// <summary>
		/// The total length of the curve
		/// </summary>
		public float Length => m_length;

		/// <summary>
		/// The total length on the positive end of the curve
		/// </summary>
		public float PositiveLength => m_positiveLength;

		/// <summary>
		/// The total length on the negative end of the curve
		/// </summary>
		public float NegativeLength => m_length - m_positiveLength;

		/// <summary>
		/// The start position of the curve
		/// </summary>
		public Vector3 StartPosition => m_startPosition;

		/// <summary>
		/// The start direction of the start of the curve
		/// </summary>
		public Vector3 StartDirection => m_startDirection;
		
		/// <summary>
		/// The end position of the curve
		/// </summary>
		public Vector3 EndPosition => m_endPosition;

		/// <summary>
		/// The end direction of the end of the curve
		/// </summary>
		public Vector3 EndDirection => m_endDirection;

		/// <summary>
		/// Constructs a curve at the zero point (0,0,0)
		/// and with a forward direction of (0,0,1).
		/// </summary>
		public Curve(int defaultSegmentCount = 3) : this(Vector3.zero, Vector3.forward, defaultSegmentCount)
		{}

		/// <summary>
		/// Constructs a curve from a starting position and direction
		/// </summary>
		public Curve(Vector3 startPosition, Vector3 startDirection, int defaultSegmentCount = 3)
		{
			m_segments = new Segment[defaultSegmentCount];

			Clear(startPosition, startDirection);
		}

		/// <summary>
		/// Clears this curve to the starting position and direction provided
		/// </summary>
		public void Clear(Vector3 startPosition, Vector3 startDirection)
		{
			m_startPosition  = startPosition;
			// The direction is normalized so extrapolation before the start and past the end moves
			// one world unit per unit of distance.
			m_startDirection = Vector3.Normalize(startDirection);
			m_endPosition    = startPosition;
			m_endDirection   = Vector3.Normalize(startDirection);
			m_segmentCount   = 0;
			m_length         = 0f;
			m_positiveLength = 0f;
		}

		/// <summary>
		/// Clears this curve back to its starting position and direction
		/// </summary>
		public void Clear()
		{
			// This uses the current start, which after any prepend is the prepended start, not the
			// one given at construction.
			Clear(m_startPosition, m_startDirection);
		}
		
		/// <summary>
		/// Adds a straight line of a given length to the end of the curve
		/// </summary>
		public void AddLine(float length)
		{
			// The normal does not matter for a line, because GetPosition's line branch ignores it.
			AddArc(length, 0f, Vector3.up);
		}
		
		/// <summary>
		/// Adds an arc of a given length and radius to the end of the curve
		/// </summary>
		public void AddArcRadius(float length, float radius, Vector3 normal)
		{
			// Example: length π and radius 2 give an angle of π/2, a quarter circle.
			AddArc(length, length/radius, normal);
		}
		
		/// <summary>
		/// Adds an arc of a given angle (in radians) and radius to the end of the curve
		/// </summary>
		public void AddArcAngle(float angleRadians, float radius, Vector3 normal)
		{
			// Example: π/2 radians at radius 2 gives a length of π.
			AddArc(angleRadians * radius, angleRadians, normal);
		}
		
		/// <summary>
		/// Adds a generic arc (can be a line if angle is zero) to the end of the curve
		/// </summary>
		public void AddArc(float length, float angleRadians, Vector3 normal)
		{
			normal = Vector3.Normalize(normal);
			
			var nextSegment = new Segment(angleRadians,length,normal,m_endPosition,m_endDirection);
			ArrayHelper.Add(ref m_segments, ref m_segmentCount, nextSegment);
			// The segment is built from the old end first. Evaluating it at its full length then
			// yields the new end position and direction.
			GetPosition(nextSegment.StartPosition, nextSegment.StartDirection, nextSegment.Normal,
			            nextSegment.Angle, nextSegment.Length, nextSegment.Length, out m_endPosition, out m_endDirection);
			
			m_length         += length;
			m_positiveLength += length;
		}
		
		/// <summary>
		/// Prepends a line of a given length to the start of the curve
		/// </summary>
		public void PrependLine(float length)
		{
			PrependArc(length, 0f, Vector3.up);
		}
		
		/// <summary>
		/// Prepends an arc of a given length and radius to the start of the curve
		/// </summary>
		public void PrependArcRadius(float length, float radius, Vector3 normal)
		{
			PrependArc(length, length/radius, normal);
		}
		
		/// <summary>
		/// Prepends an arc of a given angle (in radians) and radius to the start of the curve
		/// </summary>
		public void PrependArcAngle(float angleRadians, float radius, Vector3 normal)
		{
			PrependArc(angleRadians * radius, angleRadians, normal);
		}
		
		/// <summary>
		/// Prepends a generic arc (can be a line if angle is zero) to the start of the curve
		/// </summary>
		public void PrependArc(float length, float angleRadians, Vector3 normal)
		{
			// normal in curve is the axis of rotation for this segment,
			// not the direction from the circle's center like in the normal of a plane
			normal   = Vector3.Normalize(normal);
			normal   = -normal;
			// Evaluating at -length walks backwards from the current start to where the new
			// segment begins. startDir receives that position and startNormal its direction.
			GetPosition(m_startPosition, m_startDirection, normal, angleRadians, length, -length, 
			            out var startDir, out var startNormal);
			var prependSegment = new Segment(angleRadians, length, normal, startDir, startNormal);
			ArrayHelper.Insert(ref m_segments, ref m_segmentCount, 0, prependSegment);

			m_startPosition = startDir;
			m_startDirection = startNormal;
			// PositiveLength is left unchanged, so prepended length counts as NegativeLength.
			m_length += length;
		}
		
		/// <summary>
		/// Checks if an arc would be a line
		/// </summary>
		public static bool IsLine(float angle)
		{
			// Angles within ±0.0001 rad count as lines, which avoids the huge radius that
			// length/angle would produce.
			return Mathf.Abs(angle) < AngleThreshold;
		}
		
		/// <summary>
		/// An enumerator for tessellating this curve
		/// </summary>
		public CurvePointEnumerator Tessellate(float segmentLength)
		{
			return new CurvePointEnumerator(this, segmentLength);
		}
		
		/// <summary>
		/// Creates a circular arc segment between two points with specified tangents
		/// </summary>
		public static void CreateArc(in Vector3 p0, in Vector3 p1, in Vector3 t0, in Vector3 t1, out Segment s)
		{
			// plane normal
			var normal = Vector3.Cross(t0,t1).normalized;
			
			// obtain the vectors between the points of each tangent
			// to the axis of rotation and normalize each vector. This
			// results in a vector that connects each circle's center to
			// its associated tangent and gives us their direction.
			var tDir0 = Vector3.Cross(normal, t0).normalized;
			var tDir1 = Vector3.Cross(normal, t1).normalized;
			
			// find the distance to that center from both points, which gives
			// us a guaranteed unique center for the circle given we constrained
			// this to two tangents first
			var distToCenter = (Collisions.ClosestPointBetweenLines(p0, tDir0, p1, tDir1)-p0).magnitude;
			var dist = Vector3.Distance(p0, p1);
			
			// compute angle in radians.
			// from this we can easily work backwards to get curve length, which is what we need
			// to update in our segment.
			var angle = 2*distToCenter * Mathf.Asin(dist/(2*distToCenter));
			var length = angle / distToCenter;
			
			s = new Segment(length,angle,normal,p0,t0);
		}
		
		/// <summary>
		/// Obtain the 3D position and direction from a start position and direction given an angle, length, and normal, describing how
		/// an arc from that starting point would end up.
		/// </summary>
		public static void GetPosition(in Vector3 startPos, in Vector3 startDir, in Vector3 normal, float angle, float length, float distance,
		                               out Vector3 pos, out Vector3 dir)
		{
			// Lines ignore normal and length. distance is not clamped, so negative or over-length
			// values extrapolate along the same line or circle.
			if (IsLine(angle))
			{
				// handle case where the curve is a straight line instead
				pos = startPos + startDir*distance;
				dir = startDir;
				return;
			}

			// Radius carries the sign of the angle, which sets the turning direction. normal must
			// be perpendicular to startDir for the returned tangent to equal startDir at distance
			// 0.
			var radius = length/angle;
			
			// get a vector from the center of the circle to the point
			var axis = Vector3.Cross(startDir, normal);
			// distance/radius is the swept angle in radians. Example: radius 2 and distance π turn
			// 90°. startPos - axis*radius is the circle center, the same point as
			// Segment.CircleCenter. At distance 0, centerToPoint equals axis, so pos is exactly
			// startPos.
			var centerToPoint = Quaternion.AngleAxis(Mathf.Rad2Deg * distance / radius, normal) * axis;
				
			// find the position of the circle's center, then go
			// from there outward along the radius, which then
			// gives us the final point
			pos = startPos - axis*radius + centerToPoint*radius;
			
			// find the tangent of the curve on this point
			dir = Vector3.Normalize(Vector3.Cross(normal, centerToPoint));
		}
		
		/// <summary>
		/// Wrapper around <see cref="GetPosition(UnityEngine.Vector3,UnityEngine.Vector3,UnityEngine.Vector3,float,float,float,out UnityEngine.Vector3,out UnityEngine.Vector3)"/>
		/// that takes a <see cref="Curve.Segment"/> instead
		/// </summary>
		public static void GetPosition(in Segment segment, float distance, out Vector3 pos, out Vector3 dir)
		{
			GetPosition(segment.StartPosition, segment.StartDirection, segment.Normal,
			            segment.Angle, segment.Length, distance, out pos, out dir);
		}

		/// <summary>
		/// This leaves distance relative to the returned segment. The last segment absorbs any
		/// overshoot, and a distance exactly at a segment's end moves on to the next segment.
		/// </summary>
		private int GetSegmentIndex(ref float distance)
		{
			int i = 0;
			for (; i < m_segmentCount; ++i)
			{
				var segLength = m_segments[i].Length;
				// When on a node of the curve, take the direction we are heading in, unless we are at the end of the curve
				if (distance < segLength || i == m_segmentCount-1)
				{
					break;
				}

				distance = distance - segLength;
			}

			return i;
		}

		/// <summary>
		/// Returns the change in distance along the curve for a given distance along a chord (i.e. the straight line) of a segment
		/// </summary>
		private float GetOffset(ref Segment segment, float lineLength)
		{
			// Just a straight line, so the same, no need to dick about...
			if (segment.IsLine)
			{
				return lineLength;
			}

			var radius = Mathf.Abs(segment.Radius);

			// This converts a chord to an arc length: arc = 2r·asin(c/2r). Example: r=1 and chord
			// √2 give 2·asin(√2/2) = π/2. The clamp keeps asin defined when the chord exceeds the
			// diameter, capping the result at a half circle, πr.
			return 2 * radius * Mathf.Asin(Mathf.Clamp(0.5f * lineLength / radius, -1, 1));
		}

		private static float GetArcLength(in Vector3 point, in Vector3 circleStartPoint, in Vector3 circleCenter,
				in Vector3 circleNormal, float radius)
		{
			Vector3 pointDir = (point - circleCenter).normalized;
			Vector3 startDir = (circleStartPoint - circleCenter).normalized;
			float dot = Vector3.Dot(pointDir, startDir);
			// Angle of difference, counter clockwise
			float angle = Mathf.Atan2(Vector3.Dot(Vector3.Cross(pointDir, circleNormal), startDir), dot) * Mathf.Sign(radius);
			if (angle < 0)
			{
				// The angle is wrapped to [0, 2π), so points just behind the start come out as
				// nearly a full circle.
				angle += 2 * Mathf.PI;
			}
			// angle * radius * sign(radius) equals angle * |radius|, an arc length in [0, 2π|r|)
			// measured forward from the start point.
			return angle * radius * Mathf.Sign(radius);
		}

		private bool IterateSegment(ref Segment segment, ref float distance, out Vector3 position, out Vector3 direction)
		{
			// A distance exactly at a segment's end stays on that segment.
			if (distance >= 0 && distance <= segment.Length)
			{
				GetPosition(segment, distance, out position, out direction);
				return true;
			}
			// On a miss, distance becomes relative to the next segment, which lets GetPoint chain
			// the calls.
			distance -= segment.Length;
			position = default;
			direction = default;
			return false;
		}

		/// <summary>
		/// Works out what point along this curve that a given distance along the curve corresponds to
		/// </summary>
		/// <param name="distance">The distance to get the point of, along the path, in Unity units</param>
		/// <returns>A point defined by the curve</returns>
		public Vector3 GetPoint(float distance)
		{
			return GetPoint(ref distance, out _);
		}


		/// <summary>
		/// Works out what point along this curve that a given distance along the curve corresponds to
		/// </summary>
		/// <param name="distance">The distance to get the point of, along the path, in Unity units</param>
		/// <param name="direction">What direction this point corresponds to</param>
		/// <returns>A point defined by the curve</returns>
		public Vector3 GetPoint(ref float distance, out Vector3 direction) 
		{
			// At or before the start, and for an empty curve, points extrapolate along the start
			// direction, and distance is left unchanged.
			if (m_segmentCount == 0 || distance <= 0) 
			{
				direction = m_startDirection;
				return m_startPosition + m_startDirection * distance;
			}
			
			if (distance >= m_length)
			{
				direction = m_endDirection;
				// distance is rewritten to the overshoot past the end.
				distance -= m_length;
				return m_endPosition + m_endDirection * distance;
			}

			for (int i = 0; i < m_segmentCount; i++)
			{
				if (IterateSegment(ref m_segments[i], ref distance, out var pos, out direction))
				{
					return pos;
				}
			}
			
			// This is reached only if no segment accepts the remaining distance, such as through
			// float error in the summed lengths.
			direction = m_endDirection;
			return m_endPosition + m_endDirection * distance;
		}
		
		/// <summary>
		/// Works out what segment of this curve a given distance along the curve corresponds to
		/// </summary>
		/// <param name="distance">The distance to get the segment of, along the path, in Unity units</param>
		/// <param name="segment">What segment this corresponds to</param>
		/// <param name="distanceOnSegment">How far we have travelled on the segment</param>
		///<returns>The index of the segment this corresponds to. -1 is provided if the distance is behind the start of the curve, and m_segmentCount if the distance is beyond the end of the curve</returns>
		public int GetSegment(float distance, out Segment segment, out float distanceOnSegment)
		{
			if (m_segmentCount == 0 || distance <= 0)
			{
				// Before the start, a zero-length line at the start stands in for a segment and -1
				// is returned. distanceOnSegment stays zero or negative.
				segment = new Segment(0, Vector3.up, m_startPosition, m_startDirection);
				distanceOnSegment = distance;
				return -1;
			}

			if (distance < m_length)
			{
				distanceOnSegment = distance;
				int i = 0;
				for (; i < m_segmentCount; ++i)
				{
					var segLength = m_segments[i].Length;
					// When on a node of the curve, take the direction we are heading in, unless we are at the end of the curve
					if (distanceOnSegment >= 0 && distanceOnSegment <= segLength)
					{
						segment = m_segments[i];
						return i;
					}
					distanceOnSegment = distanceOnSegment - segLength;
				}
			}

			segment = new Segment(0, Vector3.up, m_endPosition, m_endDirection);
			// Beyond the end, distanceOnSegment is the overshoot past EndPosition.
			distanceOnSegment = distance - m_length;
			return m_segmentCount;
		}

		/// <summary>
		/// Works out what point along the curve is closest to a given position
		/// </summary>
		/// <param name="position">The position to get the closest point to</param>
		/// <param name="curvePosition">The distance along the curve that the close point is</param>
		/// <returns>The closest point along the curve to the given position</returns>
		public Vector3 GetClosestPoint(Vector3 position, out float curvePosition)
		{
			// This is seeded with the start, so an empty curve returns StartPosition and 0.
			// Results never lie beyond the curve's ends.
			var closestPoint = m_startPosition;
			var closestDistance = (closestPoint - position).sqrMagnitude;
			curvePosition = 0;
			
			float curveDist = 0;

			for (var i=0; i< m_segmentCount; i++)
			{
				ref var curveSegment = ref m_segments[i];

				var dist = GetSegmentClosestPoint(ref curveSegment, ref position);
				GetPosition(curveSegment, dist, out var potentialClosestPoint, out _);
				// If we find a closer point on this segment, use it
				var potentialClosestDistance = (potentialClosestPoint - position).sqrMagnitude;
				// The strict comparison keeps the earlier point on ties.
				if (potentialClosestDistance < closestDistance)
				{
					closestPoint = potentialClosestPoint;
					closestDistance = potentialClosestDistance;
					curvePosition = curveDist + dist;
				}

				curveDist += curveSegment.Length;
			}
			return closestPoint;
		}
		
		/// <summary>
		/// Obtain the closest point on a segment from its start position to a position
		/// </summary>
		public static float GetSegmentClosestPoint(ref Segment segment, ref Vector3 position)
		{
			if (segment.IsLine)
			{
				ref var pos = ref segment.StartPosition;
				// The interpolator is clamped to [0,1], so the result stays within the segment.
				var end = segment.StartPosition + segment.StartDirection * segment.Length;
				// Inverse lerp gets how far along the line segment we are
				return Mathf.Clamp01(Collisions.PointLineInterpolator(pos, end, position)) * segment.Length;
			}
            
			float radius = segment.Radius;
			Vector3 circleCenter = segment.CircleCenter;
			Plane circlePlane = new Plane(segment.Normal, circleCenter);
			// Projection onto the circle's plane
			var closestProjection = circlePlane.ClosestPointOnPlane(position);
			// This yields an arc length in [0, 2π|r|) from the start to the projected point.
			var dist = GetArcLength(closestProjection, segment.StartPosition, circleCenter,
				segment.Normal, radius);
			// If our angle is within the circle segment chord, then it's the closest point
			if (dist <= segment.Length)
			{
				return dist;
			}
			// assume that we aren't closest to a bounding end point -> closest to the start
			if (dist >
			    (segment.Length / 2) + (Mathf.Abs(segment.Radius) * Mathf.PI))
			{
				// Past the segment, the gap between its end and a full circle is split at its
				// midpoint, Length/2 + π|r|, and beyond that the point lies nearer the start.
				// Example: Length 2 and r 1 give a circumference of about 6.28 and a split at
				// about 4.14, so 5 maps to 0 and 3 maps to Length.
				return 0;
			}
			// otherwise we're closest to the end
			return segment.Length;
		}

		/// <summary>
		/// Attempts to place an object of a given length along the curve. This may be
		/// before the start of the curve, along the curve, or beyond the end of the curve,
		/// and so spanning any of those scenarios.
		/// </summary>
		/// <param name="startDistance">The distance along the curve to start on</param>
		/// <param name="lineLength">The length of the line to place in Unity units</param>
		/// <param name="startPos">The start position of the line</param>
		/// <param name="endPos">The end position of the line</param>
		/// <returns>The distance along the curve to the end of the line</returns>
		public float PlaceLine(float startDistance, float lineLength, out Vector3 startPos, out Vector3 endPos)
		{
			// The curve doesn't even intersect the line, so take a shortcut
			if (Math.Min(startDistance, startDistance + lineLength) > m_length)
			{
				// Both ends lie past the curve's end, so both are extrapolated along the end
				// direction.
				startPos = m_endPosition + m_endDirection * (startDistance - m_length);
				endPos = m_endPosition + m_endDirection * (startDistance - m_length + lineLength);
				return startDistance + lineLength;
			}

			if (Math.Max(startDistance, startDistance + lineLength) < 0)
			{
				// Both ends lie before the start, so both are extrapolated along the start
				// direction.
				startPos = m_startPosition + m_startDirection * (startDistance);
				endPos = m_startPosition + m_startDirection * (startDistance + lineLength);
				return startDistance + lineLength;
			}
			
			int segmentIterator = GetSegment(startDistance, out var segment, out var distanceOnSegment) ;
			GetPosition(segment, distanceOnSegment, out startPos, out var startDirection);
			
			// The line is a chord. GetOffset turns its length into the arc distance it spans on
			// this segment, keeping the sign of lineLength.
			var offset = GetOffset(ref segment, lineLength);
			
			// We're just trucking along the current segment, quit early
			var offsetDist = distanceOnSegment + offset;
			// The AngleThreshold slack accepts end points that overshoot the segment only through
			// float error.
			if (offsetDist >= -AngleThreshold && offsetDist <= segment.Length + AngleThreshold)
			{
				GetPosition(segment, offsetDist, out endPos, out var endDirection);
				return startDistance + offset;
			}

			var step = lineLength > 0 ? 1 : -1;
			var absLength = Mathf.Abs(lineLength);
			// curveDist tracks the curve distance of the current segment's start.
			var curveDist = startDistance - distanceOnSegment;
			segmentIterator += step;
 			
 			// Now we search for the next intersection with a full sphere,
 			// then inch towards it until we find the intersection
			while (segmentIterator >= 0 && segmentIterator < m_segmentCount)
			{
				float l = segment.Length;
				segment = m_segments[segmentIterator];
				// Going forward adds the length of the segment just left, and going backward
				// subtracts the new segment's length. Either way curveDist stays at the new
				// segment's start.
				curveDist += step > 0 ? l : -segment.Length;
				
				// The signed lineLength tells SphereIntersectsSegment which side to approach from.
				if (SphereIntersectsSegment(segment, startPos, lineLength, 
				            out endPos, out distanceOnSegment))
				{
					return curveDist + distanceOnSegment;
				}
				segmentIterator += step;
			}
			
			// if we're just in a line, then we collide...
			startDirection = segmentIterator > 0 ? m_endDirection : m_startDirection;
			var startEnd = segmentIterator > 0 ? m_endPosition : m_startPosition;

			if (Collisions.LineIntersectsSphere(startEnd, startDirection, startPos, absLength,
			                                    out var d0, out var d1))
			{
				// We use the least intersection distance ONLY IF the point is within the
				// distance of the collision, but we also need to find the direction we 'intersected'
				// from first!
				if (segmentIterator > 0)
				{
					// Past the end, prefer the nearest intersection ahead of EndPosition,
					// otherwise the later one.
					d0 = d0 >= 0 && d1 >= 0 ? Math.Min(d0,d1) : Math.Max(d0,d1);
				}
				else
				{
					// Before the start, prefer the nearest intersection behind StartPosition,
					// otherwise the earlier one.
					d0 = d0 <= 0 && d1 <= 0 ? Math.Max(d0,d1) : Math.Min(d0,d1);
				}
				
				endPos = startEnd + startDirection * d0;
				if (segmentIterator <= 0)
				{
					// Before the start, d0 is already a curve distance, zero or negative.
					return d0;	
				}

				return m_length + d0;
			}
			
			// in case the line can go past the collider, assume the collision point is whichever end of the curve it'd intersect
			endPos = segmentIterator > 0 ? m_endPosition : m_startPosition;
			if (segmentIterator <= 0)
			{
				return 0;
			}

			return m_length;
		}
		
		/// <summary>
		/// Determines whether a segment intersects a sphere, the distance along the segment
		/// where it first intersects, and the distance along the segment where it last intersects.
		/// The distance along the segment of the first intersection is an out parameter.
		/// </summary>
		/// <param name="segment">The segment to check for intersection against the sphere</param>
		/// <param name="sphereCenter">The center position of the sphere</param>
		/// <param name="sphereRadius">How far away the sphere is from the circles center</param>
		/// <param name="d0">The distance along the segment of the first intersection point</param>
		/// <param name="d1">The distance along the segment of the second intersection point</param>
		/// <returns>Whether an intersection took place</returns>
		public bool SphereIntersectsSegment(in Segment segment, in Vector3 sphereCenter, float sphereRadius,
		                                    out float d0, out float d1)
		{
			// Flat line instrsection, so easy!
			if (segment.IsLine)
			{
				return Collisions.LineIntersectsSphere(segment.StartPosition, segment.StartDirection,
				                                       sphereCenter, sphereRadius, out d0, out d1);
			}
			
            Vector3 i0, i1;
            // Get the intersection points with the infinitely expanded segment arc and the sphere.
            // This is simpler than line-sphere
            if (Collisions.CircleIntersectsSphere(segment.CircleCenter, segment.Normal, Mathf.Abs(segment.Radius), sphereCenter, sphereRadius, out i0, out i1, false))
            {
            	// Find if one of these intersect the actual segment
                d0 = GetArcLength(i0, segment.StartPosition, segment.CircleCenter, segment.Normal, segment.Radius);
                // Both distances are arc lengths in [0, 2π|r|) from the start. A true result does
                // not mean either one lies within Length.
                d1 = GetArcLength(i1, segment.StartPosition, segment.CircleCenter, segment.Normal, segment.Radius);
                return true;
            }
            
            d0 = 0;
            d1 = 0;
            return false;
		}
		
		/// <summary>
		/// Determines whether a segment intersects a sphere. This overload only considers the first
		/// point of intersection with a sphere along the direction <paramref name="sphereRadius"/> is pointing.
		/// The distance along the segment of the first intersection is an out parameter.
		/// </summary>
		/// <param name="segment">The segment to check for intersection against the sphere</param>
		/// <param name="sphereCenter">The center position of the sphere</param>
		/// <param name="sphereRadius">How far away the sphere is from the circles center</param>
		/// <param name="intersection">The position of first intersection with the sphere</param>
		/// <param name="curveDist">The distance along the segment of the first intersection position</param>
		/// <returns>Whether an intersection took place</returns>
		public bool SphereIntersectsSegment(in Segment segment, in Vector3 sphereCenter, float sphereRadius,
		                                    out Vector3 intersection, out float curveDist)
		{
			if (SphereIntersectsSegment(segment,sphereCenter,Mathf.Abs(sphereRadius), 
			                            out float d0, out float d1))
			{
				// This takes the nearer intersection when both lie ahead, otherwise the larger
				// one.
				curveDist = d0 >= 0 && d1 >= 0 ? Math.Min(d0,d1) : Math.Max(d0,d1);
				var circleLength  = Mathf.Abs(segment.Radius) * Mathf.PI * 2;
				// if we intend to collide from the other side, then we need to adjust each d
				// to instead be their equivalent before the end of the segment.
				if (sphereRadius < 0 && !segment.IsLine)
				{
					// This shifts curveDist by whole circumferences to the largest equivalent
					// value not past Length, which is the same point on the circle. Example:
					// circumference 10, Length 14 and curveDist 2 give 12.
					float c = Mathf.Floor((segment.Length - curveDist) / circleLength);
					curveDist += c * circleLength;
				}
                
				// Only intersections within the segment count.
				if (curveDist >= 0 && curveDist <= segment.Length)
				{
					GetPosition(segment, curveDist, out intersection, out var _);
					return true;
				}
			}
			else
			{
				curveDist = 0;
			}
			
			intersection = default;
			return false;
		}
	}
}
