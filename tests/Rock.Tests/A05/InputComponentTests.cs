/*
 * Tests InputComponent and the InputManager stack. Components are ordered by priority, a blocking
 * one withholds input from those below it, and the top one with CursorData drives the cursor lock,
 * texture and HUD visibility. The file also covers InputComponentEvents forwarding performed
 * callbacks only while its component has input, InputActionMapEnable enabling maps on activation,
 * the Repeat interaction, and InputSystemLogging output. NewInput sets private fields while the
 * object is inactive and then activates it, so the component joins the stack with its settings
 * already in place.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using Xunit;

namespace Rock.Tests
{
    public class InputComponentTests
    {
        static InputComponent NewInput(int priority, bool blocks, CursorData cursor = null)
        {
            var go = new GameObject("Input" + priority);
            go.SetActive(false);
            var input = go.AddComponent<InputComponent>().Set("m_priority", priority).Set("m_blocks", blocks).Set("m_cursor", cursor);
            go.SetActive(true);
            return input;
        }

        [Fact]
        public void InputStack_HighestPriorityBlocksLowerAndOwnsTheCursor()
        {
            Host.Reset();
            var cursor = ScriptableObject.CreateInstance<CursorData>();
            cursor.Visible = true;
            cursor.Lock = CursorLockMode.Confined;
            cursor.Texture = new Texture2D(2, 2);
            var game = NewInput(0, false);
            var menu = NewInput(10, true, cursor).Set("m_showHud", false);
            var hud = NewInput(5, false);

            // The stack is ordered by priority from high to low (10, 5, 0), not by creation order.
            Assert.Equal(new[] { menu, hud, game }, InputManager.InputStack.ToArray());
            // Input is granted on the next frame, not when the component is enabled.
            Assert.False(menu.HasInput);
            Host.Frame();
            // Menu blocks, so hud and game both lose input even though hud itself does not block.
            Assert.Equal((true, false, false), (menu.HasInput, hud.HasInput, game.HasInput));
            Assert.True(menu.HasCursor);
            Assert.False(InputManager.ShowHud);
            Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
            Assert.Same(cursor.Texture, Cursor.image.texture);

            // The cursor state is reapplied each frame, so an outside change to Locked is put back
            // to Confined.
            Cursor.lockState = CursorLockMode.Locked;
            Host.Frame();
            Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
            // DelayInput is expected to drop HasInput immediately.
            menu.DelayInput();
            Assert.False(menu.HasInput);

            // Disabling the top component releases the cursor at once, with lock None and no
            // texture, yet hud and game regain input only on the following frame.
            menu.enabled = false;
            Assert.Equal((false, false), (hud.HasInput, menu.HasCursor));
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
            Assert.Null(Cursor.image.texture);
            Host.Frame();
            Assert.True(hud.HasInput && game.HasInput);

            // HideCursor overrides the stack and hides and locks the cursor. Clearing it shows the
            // cursor again.
            InputManager.HideCursor = true;
            Assert.Equal((false, CursorLockMode.Locked), (Cursor.visible, Cursor.lockState));
            InputManager.HideCursor = false;
            Assert.True(Cursor.visible);
        }

        [Fact]
        public void InputComponentEvents_ForwardPerformedOnlyWithInput()
        {
            Host.Reset();
            var keyboard = new Keyboard("space");
            InputSystem.AddDevice(keyboard);
            var jump = new InputAction("Jump", "<Keyboard>/space");
            jump.Enable();
            var forwarded = new UnityEvent<InputAction.CallbackContext>();
            int calls = 0;
            // Any other action would add 100, so a count of exactly 1 proves that the context
            // carries the jump action.
            forwarded.AddListener(context => calls += context.action == jump ? 1 : 100);
            var go = new GameObject("Events");
            go.SetActive(false);
            var input = go.AddComponent<InputComponent>();
            var events = go.AddComponent<InputComponentEvents>().Set("m_inputComponent", input)
                .Set("m_events", new[] { new InputComponentEvents.Element { Action = InputActionReference.Create(jump), Event = forwarded } });
            go.SetActive(true);

            void Press()
            {
                InputState.Change(keyboard["space"], 1f);
                InputState.Change(keyboard["space"], 0f);
            }

            // Before the first frame the component has no input, so this press is not forwarded.
            Press();
            Assert.Equal(0, calls);
            Host.Frame();
            Press();
            Assert.Equal(1, calls);
            // Disabling the events component stops forwarding even though the input component
            // still has input.
            events.enabled = false;
            Press();
            Assert.Equal(1, calls);
        }

        [Fact]
        public void InputActionMapEnable_EnablesReferencedMapsOnAwake()
        {
            var asset = BindingOverrideTests.NewAsset(out var game);
            var go = new GameObject("Maps");
            go.SetActive(false);
            // The map is referenced by asset and map id, and activation is expected to enable
            // every action of the Game map.
            go.AddComponent<InputActionMapEnable>().Set("m_actionMaps", new[] { new InputActionMapReference(asset, game.id) });
            Assert.False(game.FindAction("Jump").enabled);
            go.SetActive(true);
            Assert.True(game.actions.All(a => a.enabled));
        }

        [Fact]
        public void RepeatInteraction_PerformsOnPressThenOnEachTimeoutUntilRelease()
        {
            Host.Reset();
            // The load hooks of the RepeatInteraction assembly run before the binding names Repeat
            // in its interaction string.
            Host.RunLoadHooks(typeof(RepeatInteraction).Assembly);
            var keyboard = new Keyboard("a");
            InputSystem.AddDevice(keyboard);
            var next = new InputAction("Next");
            next.AddBinding(new InputBinding { path = "<Keyboard>/a", interactions = "Repeat(nextRepeat=0.25)" });
            next.Enable();
            int performed = 0;
            next.performed += _ => performed++;

            // A value of 0.4 is expected not to count as a press. A full press then performs once
            // and leaves the phase at Started.
            InputState.Change(keyboard["a"], 0.4f);
            Assert.Equal(0, performed);
            InputState.Change(keyboard["a"], 1f);
            Assert.Equal((1, InputActionPhase.Started), (performed, next.phase));
            // No repeat is expected by 0.3 s, one by 0.5 s and another by 0.8 s. So the first wait
            // is longer than the 0.25 s nextRepeat spacing that follows.
            Host.Frames(3, 0.1f);
            Assert.Equal(1, performed);
            Host.Frames(2, 0.1f);
            Assert.Equal(2, performed);
            Host.Frames(3, 0.1f);
            Assert.Equal(3, performed);

            // At 0.4 the action stays Started while 0.3 ends it, so release uses a lower threshold
            // than press. No repeats follow after release.
            InputState.Change(keyboard["a"], 0.4f);
            Assert.Equal(InputActionPhase.Started, next.phase);
            InputState.Change(keyboard["a"], 0.3f);
            Assert.Equal(InputActionPhase.Waiting, next.phase);
            Host.Frames(10, 0.1f);
            Assert.Equal(3, performed);
        }

        [Fact]
        public void InputSystemLogging_ListsDevicesThenLogsChanges()
        {
            Host.Reset();
            var keyboard = new Keyboard("space", "enter") { displayName = "Keys" };
            InputSystem.AddDevice(keyboard);
            // Space is set to 1 before logging starts so that the device list shows its value.
            InputState.Change(keyboard["space"], 1f);

            var log = ConsoleCapture.All(() =>
            {
                // Running the load hooks inside the capture is expected to list the devices
                // present. The remove and add are logged, but the removal after isPlaying is
                // cleared is not.
                Host.RunLoadHooks(typeof(InputSystemLogging).Assembly);
                InputSystem.RemoveDevice(keyboard);
                InputSystem.AddDevice(keyboard);
                Application.isPlaying = false;
                InputSystem.RemoveDevice(keyboard);
            });

            var line = "Name: Keyboard, Display name: Keys, Short display name: Keyboard, Type: Keyboard, Layout: Keyboard, Path: /Keyboard";
            Assert.Contains("InputDeviceList:\n" + line + "\n - space, Display name: space, Type: InputControl, Value: 1\n", log.Replace("\r", ""));
            // Enter, left at 0, is expected to be absent from the list, while space at 1 is shown.
            Assert.DoesNotContain("enter", log);
            // Splitting into two pieces means the removal line appears exactly once.
            Assert.Equal(2, log.Split("Device removed: " + line).Length);
            Assert.Contains("Device added: " + line, log);
        }
    }
}
