/*
 * Builds a Delaunay triangulation of the points in Points by inserting them one at a time.
 * Triangulate first clears m_triangles and encloses every point in one large triangle. It then
 * inserts each point by splitting the triangle that contains it into three, or, when no triangle
 * reports containing it, by splitting the two triangles on either side of the nearest edge into
 * four. LegalizeEdge then flips edges recursively until the circumcircle rule holds, and at the
 * end every triangle touching a corner of the enclosing triangle is removed. All lookups scan
 * m_triangles linearly, and vertices are matched by Vector2 value equality.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Triangulator
{
	/// <summary>
	/// Unordered segment: Equals treats (a,b) and (b,a) as the same edge, and the XOR hash is
	/// symmetric, so both orders hash alike and GetEdges can dedupe an edge shared by two
	/// triangles.
	/// </summary>
	public struct Edge : IEquatable<Edge>
	{
		public Vector2 a;
		public Vector2 b;

		public Edge(Vector2 a, Vector2 b)
		{
			this.a = a;
			this.b = b;
		}

		public bool Equals(Edge other)
		{
			return (a == other.a && b == other.b)
				|| (b == other.a && a == other.b);
		}

		public override bool Equals(object obj)
		{
			return (obj is Edge && Equals((Edge) obj));
		}

		public override int GetHashCode()
		{
			return a.GetHashCode() ^ b.GetHashCode();
		}
	}

	public class Triangle
	{
		public Vector2 a;
		public Vector2 b;
		public Vector2 c;
		public Triangle(Vector2 a, Vector2 b, Vector2 c)
		{
			this.a = a;
			this.b = b;
			this.c = c;
		}

		public bool HasEdge(Edge edge)
		{
			return
				(a == edge.a || b == edge.a || c == edge.a) &&
				(a == edge.b || b == edge.b || c == edge.b);
		}

		/// <summary>
		/// Returns the first vertex that is neither endpoint; throws when every vertex matches an
		/// endpoint, as in a triangle with a repeated vertex.
		/// </summary>
		public Vector2 GetThirdVertex(Edge edge)
		{
			if (a != edge.a && a != edge.b)
				return a;
			if (b != edge.a && b != edge.b)
				return b;
			if (c != edge.a && c != edge.b)
				return c;
			throw new InvalidOperationException();
		}

		public bool HasVertex(Vector2 vertex)
		{
			return a == vertex || b == vertex || c == vertex;
		}

		/// <summary>
		/// Sign is the reverse of the usual 2D cross product; Contains only compares signs with
		/// each other, so the convention does not change its result.
		/// </summary>
		static float cross(Vector2 lhs, Vector2 rhs)
		{
			return lhs.y * rhs.x - lhs.x * rhs.y;
		}

		static float dot(Vector2 lhs, Vector2 rhs)
		{
			return lhs.x * rhs.x + lhs.y * rhs.y;
		}

		/// <summary>
		/// Projects the point onto the edge's line and clamps t to [0,1] so the result stays on the
		/// segment; e.g. edge (0,0)-(2,0), point (3,1): t = 6/4 = 1.5, clamped to 1, giving (2,0).
		/// </summary>
		static Vector2 computeClosestPoint(Edge edge, Vector2 point)
		{
			Vector2 direction = edge.b - edge.a;
			float t = dot(point - edge.a, direction) / dot(direction, direction);
			if (t < 0.0f)
				t = 0.0f;
			else if (t > 1.0f)
				t = 1.0f;
			return edge.a + direction * t;
		}

		static float computeDistance(Edge edge, Vector2 point)
		{
			return (computeClosestPoint(edge, point) - point).magnitude;
		}

		/// <summary>
		/// Ties keep the earlier edge in the order ab, bc, ca, because only a strictly smaller
		/// distance replaces it.
		/// </summary>
		public Edge findNearestEdge(Vector2 point, out float distance)
		{
			Edge edge = new Edge(a, b);
			distance = computeDistance(edge, point);
			Edge edge2 = new Edge(b, c);
			float distance2 = computeDistance(edge2, point);
			if (distance2 < distance)
			{
				distance = distance2;
				edge = new Edge(b, c);
			}
			Edge edge3 = new Edge(c, a);
			float distance3 = computeDistance(edge3, point);
			if (distance3 < distance)
			{
				distance = distance3;
				edge = new Edge(c, a);
			}
			return edge;
		}

		/// <summary>
		/// Inside when the point is on the same side of all three edges, whatever the winding;
		/// Mathf.Sign gives 1 for zero, so a point exactly on an edge counts only when the other
		/// two values are non-negative, e.g. (1,1) in (0,0),(2,0),(0,2) gives 2, 0, 2 and is
		/// inside.
		/// </summary>
		public bool Contains(Vector2 point)
		{
			float d1 = cross(point - a, b - a);
			float d2 = cross(point - b, c - b);
			if (Mathf.Sign(d1) != Mathf.Sign(d2))
				return false;
			float d3 = cross(point - c, a - c);
			if (Mathf.Sign(d1) != Mathf.Sign(d3))
				return false;
			return true;
		}

		/// <summary>
		/// d is the incircle determinant of the three vertices taken relative to point; its sign
		/// flips with winding, so it is read against IsCounterClockwise, and a point exactly on the
		/// circle (d = 0) is never inside.
		/// </summary>
		public bool IsPointInCircumcircle(Vector2 point)
		{
			float ax_ = a.x - point.x;
			float ay_ = a.y - point.y;
			float bx_ = b.x - point.x;
			float by_ = b.y - point.y;
			float cx_ = c.x - point.x;
			float cy_ = c.y - point.y;
			float d = ax_ * by_ * (cx_ * cx_ + cy_ * cy_) +
						ay_ * (bx_ * bx_ + by_ * by_) * cx_ +
						(ax_ * ax_ + ay_ * ay_) * bx_ * cy_ -
						(ax_ * ax_ + ay_ * ay_) * by_ * cx_ -
						ay_ * bx_ * (cx_ * cx_ + cy_ * cy_) -
						ax_ * (bx_ * bx_ + by_ * by_) * cy_;
			if (IsCounterClockwise())
			{
				return d > 0f;
			}
			else
			{
				return d < 0f;
			}
		}

		/// <summary>
		/// z of (a-c)×(b-c); collinear vertices give false, so they take the clockwise branch.
		/// </summary>
		public bool IsCounterClockwise()
		{
			var ax_ = a.x - c.x;
			var ay_ = a.y - c.y;
			var bx_ = b.x - c.x;
			var by_ = b.y - c.y;
			return ax_ * by_ - ay_ * bx_ > 0f;
		}
	}

	/// <summary>
	/// Input list filled by callers before Triangulate; Triangulate reads it but never changes it.
	/// </summary>
	private List<Vector2> m_points = new List<Vector2>();
	public List<Vector2> Points
	{
		get
		{
			return m_points;
		}
	}

	/// <summary>
	/// Output of Triangulate and also its working set while points are inserted.
	/// </summary>
	private List<Triangle> m_triangles = new List<Triangle>();

	public List<Triangle> Triangles
	{
		get
		{
			return m_triangles;
		}
	}

	/// <summary>
	/// Order of the returned list follows HashSet enumeration.
	/// </summary>
	public List<Edge> GetEdges()
	{
		var edges = new HashSet<Edge>();
		foreach (var t in m_triangles)
		{
			var edge1 = new Edge(t.a, t.b);
			var edge2 = new Edge(t.b, t.c);
			var edge3 = new Edge(t.c, t.a);
			edges.Add(edge1);
			edges.Add(edge2);
			edges.Add(edge3);
		}
		return new List<Edge>(edges);
	}
	
	public void Triangulate()
	{
		m_triangles.Clear();
		if (m_points == null || m_points.Count < 3)
		{
			throw new InvalidOperationException("Less than three points in point set.");
		}
		// Largest absolute coordinate over all points, scaled by 16 and then by 3; e.g. points
		// within [-1,1] give corners (0,48), (48,0) and (-48,-48).
		float maxX = 0.0f;
		foreach (var p in m_points)
		{
			maxX = Math.Max(Math.Max(Math.Abs(p.x), Math.Abs(p.y)), maxX);
		}
		maxX *= 16;
		Vector2 p1 = new Vector2(0, 3 * maxX);
		Vector2 p2 = new Vector2(3 * maxX, 0);
		Vector2 p3 = new Vector2(-3 * maxX, -3 * maxX);
		Triangle initialTriangle = new Triangle(p1, p2, p3);
		m_triangles.Add(initialTriangle);
		for (var i = 0; i < m_points.Count; i++)
		{
			Triangle triangle;
			// Each of the three new triangles keeps one old edge, and only those edges, opposite
			// the new point, can need a flip; the edges through the point are shared among the new
			// triangles.
			if (TryGetTriangle(m_points[i], out triangle))
			{
				Vector2 a = triangle.a;
				Vector2 b = triangle.b;
				Vector2 c = triangle.c;
				m_triangles.Remove(triangle);
				var newTriangle1 = new Triangle(a, b, m_points[i]);
				var newTriangle2 = new Triangle(b, c, m_points[i]);
				var newTriangle3 = new Triangle(c, a, m_points[i]);
				m_triangles.Add(newTriangle1);
				m_triangles.Add(newTriangle2);
				m_triangles.Add(newTriangle3);
                LegalizeEdge(newTriangle1, new Edge(a, b), m_points[i]);
                LegalizeEdge(newTriangle2, new Edge(b, c), m_points[i]);
                LegalizeEdge(newTriangle3, new Edge(c, a), m_points[i]);
			}
			else
			{
				// Used when no triangle's Contains accepts the point: the edge closest to it
				// across all triangles is found and both triangles sharing that edge are replaced
				// by four that meet at the point.
				var nearestEdge = FindNearestEdge(m_points[i]);
				Triangle triangle1 = FindOneTriangleSharing(nearestEdge);
				Triangle triangle2;
				TryFindNeighbour(triangle1, nearestEdge, out triangle2);
				Vector2 noneEdgeVertex1 = triangle1.GetThirdVertex(nearestEdge);
				Vector2 noneEdgeVertex2 = triangle2.GetThirdVertex(nearestEdge);
				m_triangles.Remove(triangle1);
				m_triangles.Remove(triangle2);
				var newTriangle1 = new Triangle(nearestEdge.a, noneEdgeVertex1, m_points[i]);
				var newTriangle2 = new Triangle(nearestEdge.b, noneEdgeVertex1, m_points[i]);
				var newTriangle3 = new Triangle(nearestEdge.a, noneEdgeVertex2, m_points[i]);
				var newTriangle4 = new Triangle(nearestEdge.b, noneEdgeVertex2, m_points[i]);
				m_triangles.Add(newTriangle1);
				m_triangles.Add(newTriangle2);
				m_triangles.Add(newTriangle3);
				m_triangles.Add(newTriangle4);
                LegalizeEdge(newTriangle1, new Edge(nearestEdge.a, noneEdgeVertex1), m_points[i]);
                LegalizeEdge(newTriangle2, new Edge(nearestEdge.b, noneEdgeVertex1), m_points[i]);
                LegalizeEdge(newTriangle3, new Edge(nearestEdge.a, noneEdgeVertex2), m_points[i]);
                LegalizeEdge(newTriangle4, new Edge(nearestEdge.b, noneEdgeVertex2), m_points[i]);
			}
		}
		// Dropping every triangle that uses a corner of the enclosing triangle leaves only
		// triangles built from input points.
		RemoveTrianglesUsing(p1);
		RemoveTrianglesUsing(p2);
		RemoveTrianglesUsing(p3);
	}

	/// <summary>
	/// If the neighbour across edge has newVertex inside its circumcircle, both triangles are
	/// replaced by two that share the edge from the neighbour's third vertex to newVertex, and the
	/// two outer edges taken from the neighbour are checked in turn; recursion ends at edges with
	/// no neighbour or where the test fails.
	/// </summary>
	private void LegalizeEdge(Triangle triangle, Edge edge, Vector2 newVertex)
	{
		Triangle neighbourTriangle;
		if (TryFindNeighbour(triangle, edge, out neighbourTriangle))
		{
			if (neighbourTriangle.IsPointInCircumcircle(newVertex))
			{
				m_triangles.Remove(triangle);
				m_triangles.Remove(neighbourTriangle);
				Vector2 noneEdgeVertex = neighbourTriangle.GetThirdVertex(edge);
				Triangle firstTriangle = new Triangle(noneEdgeVertex, edge.a, newVertex);
				Triangle secondTriangle = new Triangle(noneEdgeVertex, edge.b, newVertex);
				m_triangles.Add(firstTriangle);
				m_triangles.Add(secondTriangle);
				LegalizeEdge(firstTriangle, new Edge(noneEdgeVertex, edge.a), newVertex);
				LegalizeEdge(secondTriangle, new Edge(noneEdgeVertex, edge.b), newVertex);
			}
		}
	}

	/// <summary>
	/// i is stepped back after RemoveAt so the element shifted into slot i is still checked.
	/// </summary>
	public void RemoveTrianglesUsing(Vector2 vertex)
	{
		for (var i = 0; i < m_triangles.Count; i++)
		{
			var tri = m_triangles[i];
			if (tri.HasVertex(vertex))
			{
				m_triangles.RemoveAt(i);
				i--;
			}
		}
	}

	/// <summary>
	/// With no triangles this returns default(Edge); on ties the first triangle in list order wins.
	/// </summary>
	public Edge FindNearestEdge(Vector2 point)
	{
		float smallestDistance = float.MaxValue;
		Edge nearestEdge = new Edge();
		foreach (Triangle t in m_triangles)
		{
			float distance;
			var edge = t.findNearestEdge(point, out distance);
			if (distance < smallestDistance)
			{
				smallestDistance = distance;
				nearestEdge = edge;
			}
		}
		return nearestEdge;
	}

    public Triangle FindOneTriangleSharing(Edge edge)
    {
        foreach (Triangle t in m_triangles)
        {
            if (t.HasEdge(edge))
            {
                return t;
            }
        }
        return null;
    }
    /// <summary>
    /// Reference inequality skips the triangle itself; the first other triangle holding both
    /// endpoints is returned.
    /// </summary>
    public bool TryFindNeighbour(Triangle triangle, Edge edge, out Triangle neighbour)
    {
        foreach (Triangle t in m_triangles)
        {
            if (t.HasEdge(edge) && t != triangle)
            {
                neighbour = t;
                return true;
            }
        }
        neighbour = null;
        return false;
    }

    /// <summary>
    /// First match in list order, so a point on a shared edge can match either triangle.
    /// </summary>
    private bool TryGetTriangle(Vector2 containingPoint, out Triangle triangle)
    {
        foreach (Triangle t in m_triangles)
        {
            if (t.Contains(containingPoint))
            {
                triangle = t;
                return true;
            }
        }
        triangle = null;
        return false;
    }
}
