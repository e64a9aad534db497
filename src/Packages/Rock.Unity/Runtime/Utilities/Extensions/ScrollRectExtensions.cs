/*
 * Scrolls a ScrollRect by writing its content's anchoredPosition, either directly or so that a
 * target object's bounds, measured in content space, end up inside the viewport. The element-based
 * methods force a canvas update, measure the target, turn its edges into a range of allowed scroll
 * positions, and then clamp the current position into that range. When the range is empty, they
 * center between its ends instead.
 */
using UnityEngine.UI;
using UnityEngine;
using Unity.Mathematics;



public static class ScrollRectExtensions
{
    public static void ScrollTo(this ScrollRect scrollRect, Vector2 scrollPosition)
    {
        scrollRect.content.anchoredPosition = scrollPosition;
    }
    public static void ScrollToVertical(this ScrollRect scrollRect, float scrollPosition)
    {
        Vector2 anchoredPosition = scrollRect.content.anchoredPosition;
        anchoredPosition.y = scrollPosition;
        scrollRect.content.anchoredPosition = anchoredPosition;
    }
    /// <summary>
    /// Clamps only when the range is non-empty. Example: min 300, max 500, content 800, viewport
    /// 400 gives min 300 and max 500, so a current y of 100 becomes 300. Otherwise y is set to the
    /// midpoint.
    /// </summary>
    public static void ScrollToVertical(this ScrollRect scrollRect, float minScrollPosition, float maxScrollPosition)
    {
        Vector2 anchoredPosition = scrollRect.content.anchoredPosition;

        if (minScrollPosition < maxScrollPosition)
        {
            // Keeps the lower bound no larger than the scroll the content's height allows beyond
            // the viewport.
            minScrollPosition = Mathf.Min(minScrollPosition, scrollRect.content.rect.height - scrollRect.viewport.rect.height);
            maxScrollPosition = Mathf.Max(0.0f, maxScrollPosition);
            anchoredPosition.y = Mathf.Clamp(anchoredPosition.y, minScrollPosition, maxScrollPosition);
        }
        else
        {
            anchoredPosition.y = (minScrollPosition + maxScrollPosition) * 0.5f;
        }

        scrollRect.content.anchoredPosition = anchoredPosition;
    }

    public static void ScrollToTop(this ScrollRect scrollRect, GameObject targetElement)
    {
        // Refreshes layout so the bounds measured next reflect pending changes.
        Canvas.ForceUpdateCanvases();

        var targetBounds = GetRelativeBounds(scrollRect, targetElement);
        scrollRect.ScrollToVertical(-targetBounds.max.y);
    }
    public static void ScrollToView(this ScrollRect scrollRect, GameObject targetElement, float edgeOffset = 10.0f, float topScroll = 0.0f)
    {
        Canvas.ForceUpdateCanvases();

        var targetBounds = GetRelativeBounds(scrollRect, targetElement);
        // If the element's negated top lies above topScroll, the view snaps to 0.
        if (-targetBounds.max.y < topScroll)
        {
            scrollRect.ScrollToVertical(0.0f);
            return;
        }

        // Calculate min and max scroll positions.
        float minScrollPos = -targetBounds.min.y + edgeOffset - scrollRect.viewport.rect.height;
        float maxScrollPos = -targetBounds.max.y - edgeOffset;

        scrollRect.ScrollToVertical(minScrollPos, maxScrollPos);
    }
    public static void ScrollToView(this ScrollRect scrollRect, GameObject targetElement, Vector4 edgeOffsets)
    {
        scrollRect.ScrollToView(targetElement, edgeOffsets, new bool2(scrollRect.horizontal, scrollRect.vertical));
    }
    public static void ScrollToView(this ScrollRect scrollRect, GameObject targetElement, Vector4 edgeOffsets, bool2 mask)
    {
        Canvas.ForceUpdateCanvases();

        var targetBounds = GetRelativeBounds(scrollRect, targetElement);

        var minBounds = targetBounds.min.GetXY();
        var maxBounds = targetBounds.max.GetXY();
        var viewportSize = scrollRect.viewport.rect.size;

        // The x and y components pad the low edges; z and w pad the high edges.
        var minScroll = minBounds - new Vector2(edgeOffsets.x, edgeOffsets.y);
        var maxScroll = maxBounds - viewportSize + new Vector2(edgeOffsets.z, edgeOffsets.w);

        scrollRect.ScrollTo(-minScroll, -maxScroll, mask);
    }
    public static void ScrollTo(this ScrollRect scrollRect, Vector2 minScroll, Vector2 maxScroll, bool2 mask)
    {
        var startPos = (float2)scrollRect.content.anchoredPosition;
        var clampedPos = math.clamp(startPos, minScroll, maxScroll);
        var centerPos = (minScroll + maxScroll) * 0.5f;

        // Each axis is clamped on its own, or centered when its range is empty.
        var targetPos = new float2(
            minScroll.x < maxScroll.x ? clampedPos.x : centerPos.x,
            minScroll.y < maxScroll.y ? clampedPos.y : centerPos.y);

        // Axes whose mask entry is false keep their starting position.
        scrollRect.content.anchoredPosition = math.select(startPos, targetPos, mask);
    }


    private static Bounds GetRelativeBounds(ScrollRect scrollRect, GameObject targetElement)
    {
        if (targetElement.transform.TryCast(out RectTransform targetRectTransform))
        {
            return targetRectTransform.GetRelativeRect(scrollRect.content);
        }
        else
        {
            // Anything without a RectTransform gets a zero-size bounds at its position in content
            // space.
            Vector3 pos = scrollRect.content.InverseTransformPoint(targetElement.transform.position);
            return new(pos, Vector3.zero);
        }
    }
}
