using System;
using UnityEngine;

public static class RectExtensions
{
	/// <summary>Linearly squarifies a rect to a given percentage where 0 is no change to the rect while 1 is a square of the smallest dimension (so assuming the rect has width>height, a rect of 2000x1000 will become a 1000x1000 square), and intermediate values to values in between.</summary>
	public static Rect Squarify(this Rect rect, float squarification)
	{
		var targetSize = Vector2.Lerp(rect.size, Vector2.one * Mathf.Min(rect.width, rect.height), squarification);
		return new Rect(rect.center - targetSize * 0.5f, targetSize);
	}

	/// <summary>Scales the rect by a single factor, which will multiply its position and size by that factor.</summary>
	public static Rect Scale(this Rect rect, float scale)
	{
		return new Rect(rect.position * scale, rect.size * scale);
	}

	/// <summary>Scales the rect by two factors x and y, which will multiply the x position and width by x and the y position and height by y.</summary>
	public static Rect Scale(this Rect rect, Vector2 scale)
	{
		return new Rect(rect.position * scale, rect.size * scale);
	}

	/// <summary>Inflates the rect by a single factor, which will move each edge of the rect outwards by the factor, in order to inflate the rect whilst keeping its center in the same place.</summary>
	public static Rect Inflate(this Rect rect, float inflate)
	{
		return new Rect(rect.x - inflate, rect.y - inflate, rect.width + 2f * inflate, rect.height + 2f * inflate);
	}

	/// <summary>Inflates the rect by two factors x and y, which will move the left and right edges outwards by x and the top and bottom edges by y, in order to inflate the rect whilst keeping its center in the same place.</summary>
	public static Rect Inflate(this Rect rect, Vector2 inflate)
	{
		return new Rect(rect.x - inflate.x, rect.y - inflate.y, rect.width + 2f * inflate.x, rect.height + 2f * inflate.y);
	}

	/// <summary>Shifts the Rect by two factors x and y, which will add the factors, respectively, to the x and y coordinates, respectively, of this rect.</summary>
	public static Rect Translate(this Rect rect, float dx, float dy)
	{
		return new Rect(rect.x + dx, rect.y + dy, rect.width, rect.height);
	}

	public static Rect GetRight(this Rect rect, float width)
	{
		return new Rect(rect.xMax - width, rect.y, width, rect.height);
	}

	public static Rect GetLeft(this Rect rect, float width)
	{
		return new Rect(rect.x, rect.y, width, rect.height);
	}

	/// <summary>
	/// Will always start in bottom left and go clockwise.
	/// </summary>
	public static void GetLocalCorners(this RectTransform transform, Span<Vector3> fourCorners)
	{
		Rect rect = transform.rect;
		float x = rect.x;
		float y = rect.y;
		float x2 = rect.xMax;
		float y2 = rect.yMax;
		fourCorners[0] = new Vector3(x, y, 0);
		fourCorners[1] = new Vector3(x, y2, 0);
		fourCorners[2] = new Vector3(x2, y2, 0);
		fourCorners[3] = new Vector3(x2, y, 0);
	}

	/// <summary>
	/// Will always start in bottom left and go clockwise.
	/// </summary>
	public static void GetWorldCorners(this RectTransform transform, Span<Vector3> fourCorners)
	{
		transform.GetLocalCorners(fourCorners);
		var localToWorldMatrix = transform.localToWorldMatrix;
		for (var i = 0; i < 4; ++i)
			fourCorners[i] = localToWorldMatrix.MultiplyPoint(fourCorners[i]);
	}

	/// <summary>Returns the bounds of this RectTransform in the local space of another transform.</summary>
	public static Bounds GetRelativeRect(this RectTransform transform, Transform relativeTo)
	{
		Span<Vector3> fourCorners = stackalloc Vector3[4];
		transform.GetWorldCorners(fourCorners);

		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		for (int i = 0; i < 4; ++i)
		{
			Vector3 point = relativeTo.InverseTransformPoint(fourCorners[i]);
			min = Vector3.Min(min, point);
			max = Vector3.Max(max, point);
		}

		var bounds = new Bounds();
		bounds.SetMinMax(min, max);
		return bounds;
	}

	/// <summary>Returns the RectTransform as a bounds object, in local space.</summary>
	public static Bounds GetLocalBounds(this RectTransform transform)
	{
		Span<Vector3> fourCorners = stackalloc Vector3[4];
		transform.GetLocalCorners(fourCorners);

		var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		var max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		for (var i = 0; i < fourCorners.Length; ++i)
		{
			min = Vector3.Min(min, fourCorners[i]);
			max = Vector3.Max(max, fourCorners[i]);
		}
		var bounds = new Bounds(min, Vector3.zero);
		bounds.Encapsulate(max);
		return bounds;
	}

	/// <summary>Returns the RectTransform as a bounds object, in world space.</summary>
	public static Bounds GetWorldBounds(this RectTransform transform)
	{
		Span<Vector3> fourCorners = stackalloc Vector3[4];
		transform.GetWorldCorners(fourCorners);

		var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		var max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		for (var i = 0; i < fourCorners.Length; ++i)
		{
			min = Vector3.Min(min, fourCorners[i]);
			max = Vector3.Max(max, fourCorners[i]);
		}
		var bounds = new Bounds(min, Vector3.zero);
		bounds.Encapsulate(max);
		return bounds;
	}

	/// <summary>Sets the X component of both the anchorMin and anchorMax properties of this RectTransform.</summary>
	public static void SetAnchorX(this RectTransform transform, float anchorX)
	{
		transform.anchorMin = new Vector2(anchorX, transform.anchorMin.y);
		transform.anchorMax = new Vector2(anchorX, transform.anchorMax.y);
	}

	/// <summary>Sets the Y component of both the anchorMin and anchorMax properties of this RectTransform.</summary>
	public static void SetAnchorY(this RectTransform transform, float anchorY)
	{
		transform.anchorMin = new Vector2(transform.anchorMin.x, anchorY);
		transform.anchorMax = new Vector2(transform.anchorMax.x, anchorY);
	}
}
