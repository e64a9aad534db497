/*
 * Checks small pointer and selection components: which mouse buttons a ButtonMulti counts as
 * clicks and presses, components that turn cancel, submit and click events into their own events,
 * UiHover pairing enter with leave across hover and selection, and UiDialog's single submit. It
 * also checks that ClickThrough passes a press to the graphic below, that canvas raycasts are
 * ordered by priority, and that FollowCursor tracks the mouse. Events go through Ui.Send as the
 * EventSystem would send them, or straight to handler methods, and listeners count what fired.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.EventSystems.PointerEventData;

namespace Rock.Tests
{
    public class UiEventTests
    {
        [Fact]
        public void ButtonMultiClicksAndPressesOnlyWithEnabledButtons()
        {
            Host.Reset();
            var button = new GameObject("b").AddComponent<ButtonMulti>();
            button.RightClickActive = true;
            int left = 0, right = 0, middle = 0;
            button.onClick.AddListener(() => left++);
            button.OnRightClick.AddListener(() => right++);
            button.OnMiddleClick.AddListener(() => middle++);
            // IsPressed is non-public on Selectable, so it is read by reflection to see whether a
            // pointer down pressed the button.
            var pressed = typeof(Selectable).GetMethod("IsPressed", BindingFlags.Instance | BindingFlags.NonPublic);

            foreach (var b in new[] { InputButton.Left, InputButton.Right, InputButton.Middle })
                Ui.Send(button, Ui.Pointer(b), ExecuteEvents.pointerClickHandler);
            // A middle click is not counted, with only RightClickActive set.
            Assert.Equal((1, 1, 0), (left, right, middle));

            var down = Ui.Pointer(InputButton.Middle);
            Ui.Send(button, down, ExecuteEvents.pointerDownHandler);
            // A middle-button press does not press the button.
            Assert.False((bool)pressed.Invoke(button, null));
            down.button = InputButton.Right;
            Ui.Send(button, down, ExecuteEvents.pointerDownHandler);
            Assert.True((bool)pressed.Invoke(button, null));
            // After the right-button press, the event still reads Right.
            Assert.Equal(InputButton.Right, down.button);
            Ui.Send(button, down, ExecuteEvents.pointerUpHandler);
            // Pointer up releases the press.
            Assert.False((bool)pressed.Invoke(button, null));

            button.interactable = false;
            Ui.Send(button, Ui.Pointer(InputButton.Right), ExecuteEvents.pointerClickHandler);
            button.interactable = true;
            button.enabled = false;
            button.OnPointerClick(Ui.Pointer());
            // Neither the click while not interactable nor the call on the disabled button is
            // counted.
            Assert.Equal((1, 1), (left, right));
        }

        [Fact]
        public void CancelSubmitAndClickForwardersRaiseTheirEvents()
        {
            Host.Reset();
            var go = new GameObject("f");
            var cancel = go.AddComponent<CancelHandler>();
            var submit = go.AddComponent<SubmitHandler>();
            var clicks = go.AddComponent<PointerClickEvent>();
            int cancels = 0, submits = 0, clicked = 0, submited = 0;
            Ui.Send(cancel, new BaseEventData(null), ExecuteEvents.cancelHandler); // no event set: nothing happens
            var onCancel = new Button.ButtonClickedEvent();
            onCancel.AddListener(() => cancels++);
            var onSubmit = new Button.ButtonClickedEvent();
            onSubmit.AddListener(() => submits++);
            cancel.Set("m_onCancel", onCancel);
            submit.Set("m_onSubmit", onSubmit);
            clicks.Clicked += e => clicked++;
            clicks.Submited += e => submited++;

            // Sending to the transform reaches every handler on go, so each send triggers its own
            // component.
            Ui.Send(go.transform, new BaseEventData(null), ExecuteEvents.cancelHandler);
            Ui.Send(go.transform, new BaseEventData(null), ExecuteEvents.submitHandler);
            Ui.Send(go.transform, Ui.Pointer(), ExecuteEvents.pointerClickHandler);
            Assert.Equal((1, 1, 1, 1), (cancels, submits, clicked, submited));
        }

        [Fact]
        public void UiHoverEntersAndLeavesOnceByEnabledSources()
        {
            Host.Reset();
            var hover = new GameObject("h").AddComponent<UiHover>();
            hover.OnEnter = new UnityEngine.Events.UnityEvent();
            hover.OnLeave = new UnityEngine.Events.UnityEvent();
            int enter = 0, leave = 0;
            hover.OnEnter.AddListener(() => enter++);
            hover.OnLeave.AddListener(() => leave++);

            var dragging = Ui.Pointer();
            dragging.pointerDrag = hover.gameObject;
            // Entry while dragging is ignored.
            hover.OnPointerEnter(dragging);
            Assert.False(hover.IsVisible);
            hover.OnPointerEnter(Ui.Pointer());
            hover.OnSelect(new BaseEventData(null));
            // Enter then select count as one entry.
            Assert.True(hover.IsVisible);
            hover.OnDeselect(new BaseEventData(null));
            hover.OnPointerExit(Ui.Pointer());
            // Leave fires once, only after both deselection and exit.
            Assert.Equal((1, 1), (enter, leave));

            hover.ReactToHover = false;
            hover.OnPointerEnter(Ui.Pointer());
            hover.OnSelect(new BaseEventData(null));
            hover.ReactToSelect = false;
            hover.OnDeselect(new BaseEventData(null));
            // With hover off, the select alone opens it; with selection off, the deselect is
            // ignored, so it stays visible.
            Assert.True(hover.IsVisible);
            hover.enabled = false;
            // Disabling closes it and fires leave.
            Assert.Equal((2, 2), (enter, leave));
            hover.ReactToSelect = true;
            hover.OnSelect(new BaseEventData(null));
            // Selection while disabled does not open it.
            Assert.False(hover.IsVisible);
        }

        [Fact]
        public void UiDialogSubmitsOnce()
        {
            Host.Reset();
            var dialog = new GameObject("d").AddComponent<UiDialog>();
            int submitted = 0;
            dialog.OnSubmit = () => submitted++;
            dialog.Submit();
            dialog.Submit();
            // The second Submit is ignored.
            Assert.Equal(1, submitted);
        }

        class DownCounter : MonoBehaviour, IPointerDownHandler
        {
            public int Downs;

            public void OnPointerDown(PointerEventData eventData) => Downs++;
        }

        [Fact]
        public void ClickThroughPassesPointerDownToTheGraphicBelow()
        {
            Host.Reset();
            // An EventSystem and a GraphicRaycaster are added, since canvas raycasts go through
            // them.
            new GameObject("es").AddComponent<EventSystem>();
            var canvas = Ui.Canvas();
            canvas.gameObject.AddComponent<GraphicRaycaster>();
            var below = Ui.Rect("below", canvas.transform, 100, 100);
            below.gameObject.AddComponent<Image>();
            var counter = below.gameObject.AddComponent<DownCounter>();
            // The overlay is created after below, so it is drawn over it at the same place.
            var overlay = Ui.Rect("overlay", canvas.transform, 100, 100).gameObject.AddComponent<Image>();
            var through = overlay.gameObject.AddComponent<ClickThrough>().Set("m_raycastTarget", overlay);

            // The press at (10, 10) falls on both images.
            Ui.Send(through, Ui.Pointer(InputButton.Left, 10, 10), ExecuteEvents.pointerDownHandler);
            Assert.Equal(1, counter.Downs);
            // The overlay's raycastTarget is true again afterwards.
            Assert.True(overlay.raycastTarget);
        }

        [Fact]
        public void RaycasterPriorityOrdersHitsBetweenCanvases()
        {
            Host.Reset();
            var es = new GameObject("es").AddComponent<EventSystem>();
            Image high = null;
            // The loop leaves high as the image under the priority-5 canvas.
            foreach (var priority in new[] { 1, 5 })
            {
                var canvas = Ui.Canvas();
                canvas.gameObject.AddComponent<GraphicRaycasterPriority>().Set("m_priority", priority);
                high = Ui.Rect("i" + priority, canvas.transform, 50, 50).gameObject.AddComponent<Image>();
            }
            var hits = new System.Collections.Generic.List<RaycastResult>();
            es.RaycastAll(Ui.Pointer(InputButton.Left, 5, 5), hits);
            // Both images lie under the point, but the priority-5 one comes first.
            Assert.Same(high.gameObject, hits[0].gameObject);
        }

        [Fact]
        public void FollowCursorTracksTheMouseWhileFollowing()
        {
            Host.Reset();
            Input.mousePosition = new Vector3(5, 6, 0);
            var follow = new GameObject("f").AddComponent<FollowCursor>();
            // The position is taken on creation, before any frame.
            Assert.Equal(new Vector3(5, 6, 0), follow.transform.position);
            Input.mousePosition = new Vector3(7, 8, 0);
            Host.Frame();
            Assert.Equal(new Vector3(7, 8, 0), follow.transform.position);
            follow.FollowMouse = false;
            Input.mousePosition = Vector3.zero;
            Host.Frame();
            // With FollowMouse off, the frame leaves the position where it was.
            Assert.Equal(new Vector3(7, 8, 0), follow.transform.position);
        }
    }
}
