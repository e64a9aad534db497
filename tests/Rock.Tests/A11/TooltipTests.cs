/*
 * Checks the tooltip components. An owner shows its tooltip element on pointer entry or selection
 * and hides it on exit, deselection or deactivation. The text subclasses write into the TMP text
 * inside the element and hide the element when there is no text. Owner creates the owner inactive
 * and sets TooltipElement before activating it, so the component is first enabled with its element
 * in place. Element builds a 200x50 element with a text child. The last test checks that a
 * TooltipElement keeps inside its canvas and cancels out the canvas scale.
 */
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Rock.Tests
{
    public class TooltipTests
    {
        static T Owner<T>(Transform parent, GameObject element) where T : Tooltip
        {
            var go = Ui.Rect("owner", parent, 100, 40, false).gameObject;
            var tooltip = go.AddComponent<T>();
            tooltip.TooltipElement = element;
            go.SetActive(true);
            return tooltip;
        }

        static TextMeshProUGUI Element(Transform parent, out GameObject element)
        {
            element = Ui.Rect("element", parent, 200, 50).gameObject;
            return Ui.Rect("text", element.transform, 200, 50).gameObject.AddComponent<TextMeshProUGUI>();
        }

        [Fact]
        public void TooltipShowsPlacesAndHidesItsElement()
        {
            Host.Reset();
            var canvas = Ui.Canvas();
            var prefab = Ui.Rect("prefab", null, 200, 50).gameObject;
            Resources.Register("tooltip", prefab);
            var tooltip = Owner<Tooltip>(canvas.transform, prefab);
            tooltip.Align = true;
            tooltip.Alignment = RectTransform.Edge.Right;

            tooltip.OnPointerEnter(Ui.Pointer());
            var instance = (RectTransform)tooltip.ElementInstance.transform;
            // With the registered prefab as its element, the owner shows a new copy parented to
            // itself, not the prefab.
            Assert.NotSame(prefab, instance.gameObject);
            Assert.Same(tooltip.transform, instance.parent);
            Assert.True(instance.gameObject.activeSelf && tooltip.IsActive);
            Assert.Equal(new Vector2(0, 0.5f), instance.pivot);
            Assert.Equal(new Vector2(1, 0.5f), instance.anchorMin);
            // Right alignment anchors the element to the owner's right edge at mid-height with the
            // element's left-middle as pivot, so it sits to the right, 18 units out.
            Assert.Equal(new Vector2(18, 0), instance.anchoredPosition);
            tooltip.OnPointerExit(Ui.Pointer());
            Assert.False(instance.gameObject.activeSelf || tooltip.IsActive);

            var sceneElement = Ui.Rect("scene element", canvas.transform, 200, 50).gameObject;
            var other = Owner<Tooltip>(canvas.transform, sceneElement);
            other.OnPointerEnter(Ui.Pointer());
            // An element already placed in the scene is shown as it is, not copied.
            Assert.Same(sceneElement, other.ElementInstance);
            Assert.True(sceneElement.activeSelf);
            other.gameObject.SetActive(false);
            // Deactivating the owner hides its element as well.
            Assert.False(sceneElement.activeSelf);

            Object.Destroy(tooltip.gameObject);
            Object.Destroy(other.gameObject);
            Host.Frame();
            Assert.True(instance == null);
            // Destroying the owners destroys the copy but leaves the scene element.
            Assert.True(sceneElement != null);
        }

        [Fact]
        public void TooltipActivationFlagsGateEachSource()
        {
            Host.Reset();
            var element = Ui.Rect("element", null, 10, 10).gameObject;
            var tooltip = Owner<Tooltip>(null, element);
            tooltip.Activation = Tooltip.ActivationFlags.SelectByNavigation;

            tooltip.OnPointerEnter(Ui.Pointer());
            tooltip.OnSelect(Ui.Pointer());
            tooltip.OnSelect(new BaseEventData(null));
            // Pointer entry, selection with pointer data and selection with plain data are all
            // refused; only AxisEventData counts as navigation.
            Assert.False(tooltip.IsActive);
            tooltip.OnSelect(new AxisEventData(null));
            Assert.True(tooltip.IsActive);
            tooltip.OnPointerExit(Ui.Pointer());
            // Pointer exit does not hide a tooltip that selection opened; deselection does.
            Assert.True(element.activeSelf);
            tooltip.OnDeselect(new BaseEventData(null));
            Assert.False(element.activeSelf);

            tooltip.Activation = Tooltip.ActivationFlags.MouseOver | Tooltip.ActivationFlags.SelectByBase;
            var dragging = Ui.Pointer();
            dragging.pointerDrag = element;
            // Entering while pointerDrag is set is refused even though MouseOver is allowed.
            tooltip.OnPointerEnter(dragging);
            tooltip.OnSelect(new AxisEventData(null));
            // Axis selection is refused once SelectByNavigation is off, while plain BaseEventData
            // now opens it.
            Assert.False(tooltip.IsActive);
            tooltip.OnSelect(new BaseEventData(null));
            Assert.True(tooltip.IsActive);
        }

        [Fact]
        public void TooltipTextWritesTextAndHidesWhenEmpty()
        {
            Host.Reset();
            var label = Element(null, out var element);
            var go = Ui.Rect("owner", null, 100, 40, false).gameObject;
            // The text is given while the owner is still inactive.
            var tooltip = go.AddComponent<TooltipText>().Set("m_text", "Hi");
            tooltip.TooltipElement = element;
            go.SetActive(true);

            Assert.Equal("Hi", tooltip.GetText());
            tooltip.OnPointerEnter(Ui.Pointer());
            Assert.Equal("Hi", label.text);
            Assert.True(element.activeSelf);
            tooltip.ClearText();
            // Clearing hides the element rather than showing an empty label.
            Assert.False(element.activeSelf);
            tooltip.SetText(new StringBuilder("Sb"));
            Assert.Equal("Sb", label.text);
            Assert.True(element.activeSelf);
            tooltip.Text = null;
            // Null text reads back as an empty string.
            Assert.Equal("", tooltip.GetText());
        }

        [Fact]
        public void TooltipTextLazyRunsItsHandlerWhenDirty()
        {
            Host.Reset();
            var label = Element(null, out var element);
            var tooltip = Owner<TooltipTextLazy>(null, element);
            string value = "";
            int runs = 0;
            tooltip.SetHandler(sb => { runs++; sb.Append(value); });
            // Setting the handler does not run it yet.
            Assert.Equal(0, runs);

            tooltip.OnPointerEnter(Ui.Pointer());
            // With value still empty, entering leaves the element hidden, as empty text does.
            Assert.False(element.activeSelf);
            value = "lazy";
            tooltip.SetDirty();
            // With the pointer still over it, SetDirty rewrites the label and shows the element at
            // once.
            Assert.Equal("lazy", label.text);
            Assert.True(element.activeSelf);
            tooltip.Refresh();
            // Two runs after entry, SetDirty and Refresh means the handler did not run on every
            // one of the three calls.
            Assert.Equal(2, runs);
        }

        [Fact]
        public void LocalizedUiTooltipShowsItsLocalizedText()
        {
            Host.Reset();
            LocalizationManager.SetLanguage("en");
            var label = Element(null, out var element);
            var go = Ui.Rect("owner", null, 100, 40, false).gameObject;
            // Key "a11.tip" with the text "Hello"; with the language set to "en", the label shows
            // Hello.
            var tooltip = go.AddComponent<LocalizedUiTooltip>().Set("m_text", new LocalizedString("a11.tip", "Hello", ""));
            tooltip.TooltipElement = element;
            go.SetActive(true);

            tooltip.OnPointerEnter(Ui.Pointer());
            Assert.Equal("Hello", label.text);
            Assert.True(element.activeSelf);

            var empty = Owner<LocalizedUiTooltip>(null, element);
            empty.OnPointerEnter(Ui.Pointer());
            // A second owner with no text reuses the same element and hides it on entry.
            Assert.False(element.activeSelf);
        }

        [Fact]
        public void TooltipElementMovesIntoTheCanvasAndShowsMatchingArrows()
        {
            Host.Reset();
            var canvas = Ui.Canvas();
            var rect = Ui.Rect("element", canvas.transform, 200, 100, false);
            var arrows = new RectTransform[4];
            for (int i = 0; i < 4; i++)
                arrows[i] = Ui.Rect("arrow" + i, rect, 10, 10);
            var element = rect.gameObject.AddComponent<TooltipElement>();
            (element.Top, element.Bottom, element.Left, element.Right) = (arrows[0], arrows[1], arrows[2], arrows[3]);
            element.MoveIntoScreen = true;
            rect.pivot = new Vector2(0.5f, 0);
            // Centre anchors of an 800x600 canvas: the 200-wide element centred at x 350 reaches
            // 450, past the 400 half-width.
            rect.anchoredPosition = new Vector2(350, 0);
            rect.gameObject.SetActive(true);

            Host.Frame();
            // With pivot x 0.8 at x 350, the element spans 190 to 390, inside the canvas.
            Assert.Equal(new Vector2(0.8f, 0), rect.pivot);
            // Only the Bottom arrow is shown after the move.
            Assert.Equal((false, true, false, false), (arrows[0].gameObject.activeSelf, arrows[1].gameObject.activeSelf, arrows[2].gameObject.activeSelf, arrows[3].gameObject.activeSelf));
            Assert.Equal(rect.pivot, arrows[0].anchorMin);
            // The arrows are anchored at the element's new pivot.
            Assert.Equal(rect.pivot, arrows[3].anchorMax);

            element.MoveIntoScreen = false;
            element.FixedScale = true;
            canvas.transform.localScale = new Vector3(2, 2, 2);
            Host.Frame();
            Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), rect.localScale);
            // A canvas scale of 2 is offset by a local scale of 0.5, and the size is halved from
            // 200x100 to 100x50.
            Assert.Equal(new Vector2(100, 50), rect.sizeDelta);
        }
    }
}
