/*
 * Checks the scroll helpers on a ScrollRect built by Scroll: a 100-tall viewport over 500-tall
 * content. Each test places one 50-tall item or marker, calls a helper and reads back where the
 * content was moved. The last test uses ScrollRectNoDrag, where pointer dragging leaves the
 * content in place but scrolling from code still works.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Rock.Tests
{
    public class ScrollTests
    {
        /// <summary>A 100x100 viewport; 100x500 content anchored by its pivot (top or bottom-left); a 100x50 item at itemY.</summary>
        static ScrollRect Scroll(Vector2 pivot, float itemY, out RectTransform item, ScrollRect scroll = null)
        {
            var viewport = Ui.Rect("viewport", null, 100, 100);
            viewport.pivot = pivot;
            // A caller can pass a ScrollRect subtype; otherwise a plain ScrollRect is added to the
            // viewport.
            scroll ??= viewport.gameObject.AddComponent<ScrollRect>();
            scroll.viewport = viewport;
            scroll.content = Ui.Rect("content", viewport, 100, 500);
            item = Ui.Rect("item", scroll.content, 100, 50);
            foreach (var rect in new[] { scroll.content, item })
                rect.pivot = rect.anchorMin = rect.anchorMax = pivot;
            item.anchoredPosition = new Vector2(0, itemY);
            return scroll;
        }

        [Fact]
        public void ScrollToViewBringsTopAnchoredItemsIntoView()
        {
            Host.Reset();
            var scroll = Scroll(new Vector2(0.5f, 1), -300, out var item);
            scroll.ScrollToView(item.gameObject);
            // The item's bottom lies 350 below the content top; raised by 260, it sits 90 below
            // the viewport top, which is 10 above the viewport's bottom.
            Assert.Equal(260, scroll.content.anchoredPosition.y);
            scroll.ScrollToView(item.gameObject, 10, 400);
            Assert.Equal(0, scroll.content.anchoredPosition.y);
            scroll.ScrollToTop(item.gameObject);
            // Raising the content by 300 puts the item's top edge at the viewport's top.
            Assert.Equal(300, scroll.content.anchoredPosition.y);

            scroll.ScrollToVertical(-50, 1000);
            Assert.Equal(300, scroll.content.anchoredPosition.y);
            scroll.ScrollToVertical(500, 1000);
            // 500 of content minus 100 of viewport gives 400, the highest position reached here.
            Assert.Equal(400, scroll.content.anchoredPosition.y);
            scroll.ScrollToVertical(40, 20);
            Assert.Equal(30, scroll.content.anchoredPosition.y);

            var marker = new GameObject("marker").transform;
            marker.SetParent(scroll.content, false);
            marker.localPosition = new Vector3(0, -200, 0);
            scroll.ScrollToTop(marker.gameObject);
            // The marker has no size, so its position at -200 becomes the viewport top.
            Assert.Equal(200, scroll.content.anchoredPosition.y);
        }

        [Fact]
        public void ScrollRectUtilsScrollsItemsIntoViewOrToTheCentre()
        {
            Host.Reset();
            var scroll = Scroll(Vector2.zero, 300, out var item);
            scroll.horizontal = false;
            var utils = scroll.gameObject.AddComponent<ScrollRectUtils>().Set("m_scrollRect", scroll);
            utils.ScrollTo(item.gameObject);
            // Here the item spans 300 to 350 above the content bottom; lowering the content by 260
            // puts the item's top at 90, 10 below the 100-tall viewport's top.
            Assert.Equal(new Vector2(0, -260), scroll.content.anchoredPosition);
            utils.ScrollToCenter(item.gameObject);
            // Item centre 325 minus 275 is 50, the middle of the viewport.
            Assert.Equal(new Vector2(0, -275), scroll.content.anchoredPosition);
        }

        [Fact]
        public void ScrollRectNoDragIgnoresDragging()
        {
            Host.Reset();
            var drag = Ui.Pointer(PointerEventData.InputButton.Left, 0, 0);
            var scroll = Scroll(Vector2.zero, 0, out _, new GameObject("scroll").AddComponent<ScrollRectNoDrag>());
            Ui.Send(scroll, drag, ExecuteEvents.beginDragHandler);
            drag.position = new Vector2(0, 30);
            Ui.Send(scroll, drag, ExecuteEvents.dragHandler);
            Ui.Send(scroll, drag, ExecuteEvents.endDragHandler);
            // The drag up to y 30 leaves the content where it was.
            Assert.Equal(0, scroll.content.anchoredPosition.y);
            scroll.ScrollToVertical(12);
            Assert.Equal(12, scroll.content.anchoredPosition.y);
        }
    }
}
