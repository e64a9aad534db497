/*
 * Checks the Rect and RectTransform extension helpers against hand-computed results. The Rect
 * cases cover squarifying, scaling, inflating, translating and cutting side strips. A 100×50
 * RectTransform with its pivot at the corner, placed at (10,0,0) and turned 90 degrees about Z, is
 * used to check corner order in local and world space and bounds in several spaces. Separate cases
 * set both anchors on one axis.
 */
using System;
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class RectExtensionsTests
    {
        [Fact]
        public void RectHelpersMoveAndResize()
        {
            var rect = new Rect(0, 0, 200, 100);

            // Squarify(0.5) shrinks the width halfway from 200 towards the height of 100, giving
            // 150, and keeps the rect centred at x = 25. Squarify(1) gives a full 100-wide square
            // at x = 50.
            Assert.Equal(new Rect(25, 0, 150, 100), rect.Squarify(0.5f));
            Assert.Equal(new Rect(50, 0, 100, 100), rect.Squarify(1));
            // Scaling multiplies position as well as size. In the per-axis case, x 5 × 2 = 10 and
            // y 40 × 0.5 = 20.
            Assert.Equal(new Rect(0, 0, 400, 200), rect.Scale(2));
            Assert.Equal(new Rect(10, 20, 400, 50), new Rect(5, 40, 200, 100).Scale(new Vector2(2, 0.5f)));
            // Inflate grows every side by the amount, so the size gains twice the amount on each
            // axis.
            Assert.Equal(new Rect(-10, -10, 220, 120), rect.Inflate(10));
            Assert.Equal(new Rect(-10, -5, 220, 110), rect.Inflate(new Vector2(10, 5)));
            Assert.Equal(new Rect(3, -4, 200, 100), rect.Translate(3, -4));
            // GetLeft and GetRight cut full-height strips of the given width from each edge.
            Assert.Equal(new Rect(0, 0, 30, 100), rect.GetLeft(30));
            Assert.Equal(new Rect(170, 0, 30, 100), rect.GetRight(30));
        }

        private static RectTransform MakeRect()
        {
            var rectTransform = new GameObject("rect").AddComponent<RectTransform>();
            rectTransform.sizeDelta = new Vector2(100, 50);
            // With the pivot at zero, the local rect runs from the origin to (100,50).
            rectTransform.pivot = Vector2.zero;
            rectTransform.position = new Vector3(10, 0, 0);
            rectTransform.rotation = Quaternion.AngleAxis(90, Vector3.forward);
            return rectTransform;
        }

        [Fact]
        public void CornersStartBottomLeftAndGoClockwise()
        {
            var rectTransform = MakeRect();
            // The corner methods fill a caller-supplied span of four, here allocated on the stack.
            Span<Vector3> corners = stackalloc Vector3[4];

            rectTransform.GetLocalCorners(corners);
            VectorAssert.Near(new Vector3(0, 0, 0), corners[0]);
            VectorAssert.Near(new Vector3(0, 50, 0), corners[1]);
            VectorAssert.Near(new Vector3(100, 50, 0), corners[2]);
            VectorAssert.Near(new Vector3(100, 0, 0), corners[3]);

            // a quarter turn about +Z maps x to y and y to -x
            rectTransform.GetWorldCorners(corners);
            // A quarter turn maps local (0,50) to (-50,0) and (100,50) to (-50,100), and then the
            // (10,0) position is added.
            VectorAssert.Near(new Vector3(10, 0, 0), corners[0]);
            VectorAssert.Near(new Vector3(-40, 0, 0), corners[1]);
            VectorAssert.Near(new Vector3(-40, 100, 0), corners[2]);
            VectorAssert.Near(new Vector3(10, 100, 0), corners[3]);
        }

        [Fact]
        public void BoundsInLocalWorldAndAnotherTransformsSpace()
        {
            var rectTransform = MakeRect();
            var other = new GameObject("other").transform;
            other.position = new Vector3(-40, 0, 0);

            var local = rectTransform.GetLocalBounds();
            VectorAssert.Near(new Vector3(50, 25, 0), local.center);
            VectorAssert.Near(new Vector3(100, 50, 0), local.size);

            var world = rectTransform.GetWorldBounds();
            // The world bounds enclose the rotated corners: x from -40 to 10, centred at -15, and
            // y from 0 to 100, centred at 50.
            VectorAssert.Near(new Vector3(-15, 50, 0), world.center);
            VectorAssert.Near(new Vector3(50, 100, 0), world.size);

            var relative = rectTransform.GetRelativeRect(other);
            // The other transform sits at (-40,0,0) with no rotation, so the world corners shift
            // by +40 on x, to 0 through 50.
            VectorAssert.Near(Vector3.zero, relative.min);
            VectorAssert.Near(new Vector3(50, 100, 0), relative.max);
        }

        [Fact]
        public void SetAnchorMovesBothAnchorsOnOneAxis()
        {
            var rectTransform = new GameObject("rect").AddComponent<RectTransform>();
            rectTransform.anchorMin = new Vector2(0, 0.2f);
            rectTransform.anchorMax = new Vector2(1, 0.8f);

            // SetAnchorX writes the same x into both anchorMin and anchorMax and leaves y alone.
            // SetAnchorY does the same for y.
            rectTransform.SetAnchorX(0.3f);
            Assert.Equal(new Vector2(0.3f, 0.2f), rectTransform.anchorMin);
            Assert.Equal(new Vector2(0.3f, 0.8f), rectTransform.anchorMax);

            rectTransform.SetAnchorY(0.6f);
            Assert.Equal(new Vector2(0.3f, 0.6f), rectTransform.anchorMin);
            Assert.Equal(new Vector2(0.3f, 0.6f), rectTransform.anchorMax);
        }
    }
}
