/*
 * Checks that the InputSetup component splits input between a UI action map and a movement action
 * map depending on whether the cursor is visible. While the cursor is shown, the test expects the
 * movement map to be limited to the keyboard, and each movement action whose keys clash with UI
 * bindings to be masked, so a shared key drives only the UI. Hiding the cursor and running a frame
 * lifts both limits. The test then follows binding overrides, device additions, configuration
 * changes and destruction of the component through the Inputs version and the map's device list.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using Xunit;

namespace Rock.Tests
{
    public class InputSetupTests
    {
        [Fact]
        public void InputSetup_WhileCursorVisibleUiKeysAndPointersLeaveGameplay()
        {
            Host.Reset();
            var keyboard = new Keyboard("enter", "w", "upArrow", "downArrow", "space");
            var mouse = new Pointer("Mouse", "leftButton");
            InputSystem.AddDevice(keyboard);
            InputSystem.AddDevice(mouse);
            var asset = ScriptableObject.CreateInstance<InputActionAsset>();
            var ui = asset.AddActionMap("UI");
            ui.AddAction("Submit").AddBinding(new InputBinding { path = "<Keyboard>/enter" });
            var navigate = ui.AddAction("Navigate");
            navigate.AddBinding(new InputBinding { path = "<Keyboard>/upArrow" });
            var game = asset.AddActionMap("Game");
            var forward = game.AddAction("Forward");
            forward.AddBinding(new InputBinding { path = "<Keyboard>/w" });
            forward.AddBinding(new InputBinding { path = "<Keyboard>/upArrow" });
            var jump = game.AddAction("Jump");
            jump.AddBinding(new InputBinding { path = "<Keyboard>/space" });
            var go = new GameObject("Setup");
            // The object is built inactive so the named private fields are filled in before the
            // component's enable runs on SetActive(true).
            go.SetActive(false);
            go.AddComponent<InputSetup>().Set("m_asset", asset)
                .Set("m_uiActionMap", new InputActionMapReference(asset, ui.id))
                .Set("m_movementActionMap", new InputActionMapReference(asset, game.id));
            go.SetActive(true);

            // With the cursor visible, the movement map gets the keyboard but not the pointer, and
            // the UI map has no device limit.
            Assert.Equal(new[] { keyboard }, game.devices);
            Assert.Null(ui.devices);
            // Forward shares upArrow with Navigate, so its mask keeps only the w binding. Jump has
            // no shared key and stays unmasked.
            Assert.Equal("<Keyboard>/w", forward.bindingMask.Value.path);
            Assert.Null(jump.bindingMask);
            // Because of that mask, holding upArrow performs Navigate but not Forward.
            InputState.Change(keyboard["upArrow"], 1f);
            Assert.False(forward.IsPerformed());
            Assert.True(navigate.IsPerformed());
            InputState.Change(keyboard["upArrow"], 0f);

            // Hiding the cursor takes effect only after a frame runs. The device list and mask are
            // then cleared, and upArrow drives Forward.
            Cursor.visible = false;
            Host.Frame();
            Assert.Null(game.devices);
            Assert.Null(forward.bindingMask);
            InputState.Change(keyboard["upArrow"], 1f);
            Assert.True(forward.IsPerformed());
            InputState.Change(keyboard["upArrow"], 0f);

            Cursor.visible = true;
            Host.Frame();
            // After this override Navigate no longer uses upArrow, so once the change is raised
            // Forward has nothing to mask even with the cursor shown.
            navigate.ApplyBindingOverride(0, new InputBinding { overridePath = "<Keyboard>/downArrow" });
            int version = Inputs.Version;
            Inputs.RaiseChanged();
            Assert.Equal(version + 1, Inputs.Version);
            Assert.Null(forward.bindingMask);

            // A device added later joins the movement map next to the keyboard.
            var gamepad = new InputDevice("Gamepad", "buttonSouth");
            InputSystem.AddDevice(gamepad);
            Assert.Equal(new[] { keyboard, gamepad }, game.devices);
            // A configuration change on the pointer leaves Version unchanged, while one on the
            // keyboard raises it by one.
            InputSystem.QueueConfigChangeEvent(mouse);
            Assert.Equal(version + 1, Inputs.Version);
            InputSystem.QueueConfigChangeEvent(keyboard);
            Assert.Equal(version + 2, Inputs.Version);

            // Destroying the component clears the device limit, and removing the gamepad
            // afterwards does not bring one back.
            Object.DestroyImmediate(go);
            Assert.Null(game.devices);
            InputSystem.RemoveDevice(gamepad);
            Assert.Null(game.devices);
        }
    }
}
