/*
 * Tests extensions over the Unity Input System. These cover exporting and reapplying binding
 * overrides keyed by binding GUID, deferring binding resolution, and reference types for control
 * schemes, action maps and bindings along with their validation messages. They also cover the
 * lookup helpers and MatchesSingleGroup. NewAsset resets the Host and builds a Controls asset
 * whose Game map holds Jump on space and Move with a WASD composite and one up part.
 * InputComponentTests reuses that asset.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.InputSystem.Utilities;
using Xunit;

namespace Rock.Tests
{
    public class BindingOverrideTests
    {
        internal static InputActionAsset NewAsset(out InputActionMap game)
        {
            Host.Reset();
            var asset = ScriptableObject.CreateInstance<InputActionAsset>();
            asset.name = "Controls";
            game = asset.AddActionMap("Game");
            game.AddAction("Jump").AddBinding(new InputBinding { path = "<Keyboard>/space", groups = "Keyboard" });
            var move = game.AddAction("Move");
            move.AddBinding(new InputBinding { name = "WASD", path = "2DVector", isComposite = true });
            // The up part lists two groups, so any group search has to look at each entry between
            // the ';' separators.
            move.AddBinding(new InputBinding { name = "up", path = "<Keyboard>/w", isPartOfComposite = true, groups = "XGamepad;Keyboard" });
            return asset;
        }

        [Fact]
        public void ExportThenApply_RestoresOverriddenPathsByGuid()
        {
            var asset = NewAsset(out var game);
            var jump = game.FindAction("Jump");
            var move = game.FindAction("Move");
            jump.ApplyBindingOverride(0, new InputBinding { overridePath = "<Keyboard>/j" });
            move.ApplyBindingOverride(1, new InputBinding { overridePath = "<Keyboard>/upArrow" });

            var saved = asset.ExportOverrides();
            // Only the overridden bindings are expected, in binding order. Each Id is the binding
            // GUID, a comma, then map/action, with a dash and the part name added for composite
            // parts, as in Game/Move-up.
            Assert.Equal(new[] { (GUID)jump.bindings[0].id + ", Game/Jump", (GUID)move.bindings[1].id + ", Game/Move-up" }, saved.Select(s => s.Id));

            // Two bad entries are appended: one with an unknown GUID and one that targets the
            // composite binding itself.
            saved.Add(new InputBindingOverrideData(GUID.Create(), "<Keyboard>/x", null));
            saved.Add(new InputBindingOverrideData(move, move.bindings[0], "<Keyboard>/k"));
            // Applying is expected to restore both valid paths, log an error for the unknown id
            // and a warning for the composite, and leave the composite without overrides.
            var log = ConsoleCapture.All(() => asset.ApplyBindingOverrides(saved.ToArray()));

            Assert.Equal("<Keyboard>/j", jump.bindings[0].effectivePath);
            Assert.Equal("<Keyboard>/upArrow", move.bindings[1].effectivePath);
            Assert.False(move.bindings[0].hasOverrides);
            Assert.Contains("Error: Binding '" + saved[2].Id + "' not found in action asset", log);
            Assert.Contains("Warning: Binding override '" + saved[3].Id + "' ignored, cannot override composite", log);
        }

        [Fact]
        public void ActionOverrides_SingletonRoundTripsAndRemovesExisting()
        {
            Host.Reset();
            var fire = new InputAction("Fire", "<Mouse>/leftButton");
            fire.AddBinding(new InputBinding { path = "<Mouse>/rightButton" });
            fire.ApplyBindingOverride(0, new InputBinding { overridePath = "<Keyboard>/f" });

            var saved = fire.ExportOverrides();
            // A standalone action exports its Id as the bare GUID string, without a map/action
            // suffix, and TryGetGuid parses it back.
            Assert.Equal(((GUID)fire.bindings[0].id).ToString(), saved.Single().Id);
            Assert.True(saved[0].TryGetGuid(out var guid));
            Assert.Equal(fire.bindings[0].id, (Guid)guid);

            fire.ApplyBindingOverride(1, new InputBinding { overridePath = "<Keyboard>/g" });
            // Applying the saved list is expected to drop overrides missing from it. The g
            // override on binding 1 goes, so that binding falls back to rightButton.
            fire.ApplyBindingOverrides(saved.ToArray());
            Assert.Equal(new[] { "<Keyboard>/f", "<Mouse>/rightButton" }, fire.bindings.Select(b => b.effectivePath));
        }

        [Fact]
        public void DeferBindingResolution_ResolvesOnceTheScopeEnds()
        {
            NewAsset(out var game);
            var keyboard = new Keyboard("space", "j");
            InputSystem.AddDevice(keyboard);
            var jump = game.FindAction("Jump");
            jump.Enable(true);

            // While the scope is open, the override to j is expected not to take effect, so
            // pressing j does not perform Jump. Once the scope is disposed, j does.
            using (InputSystemExtensions.DeferBindingResolution())
            {
                jump.ApplyBindingOverride(0, new InputBinding { overridePath = "<Keyboard>/j" });
                InputState.Change(keyboard["j"], 1f);
                Assert.False(jump.IsPerformed());
                // Releasing j inside the scope makes the press after the scope a fresh change from
                // 0 to 1.
                InputState.Change(keyboard["j"], 0f);
            }

            InputState.Change(keyboard["j"], 1f);
            Assert.True(jump.IsPerformed());
        }

        [Fact]
        public void References_FindSchemeMapAndBindingOrSayWhatIsMissing()
        {
            var asset = NewAsset(out var game);
            asset.AddControlScheme("Gamepad", "Gamepad;XGamepad");
            var jump = InputActionReference.Create(game.FindAction("Jump"));
            var bindingId = (GUID)jump.action.bindings[0].id;

            // Scheme lookup ignores case: "gamepad" finds the Gamepad scheme and returns its
            // binding group.
            Assert.Equal("Gamepad;XGamepad", new InputSchemeReference(asset, "gamepad").BindingGroup);
            Assert.Same(game, new InputActionMapReference(asset, game.id).ActionMap);
            Assert.Equal("<Keyboard>/space", new InputBindingReference(jump, bindingId).Binding.path);

            var noScheme = new InputSchemeReference(asset, "Touch");
            // Swapped ids create deliberate misses: a binding GUID is used as a map id and the map
            // id is used as a binding id.
            var noMap = new InputActionMapReference(asset, bindingId);
            var noBinding = new InputBindingReference(jump, (GUID)game.id);
            Assert.Null(noScheme.BindingGroup);
            Assert.Null(noMap.ActionMap);
            Assert.False(noBinding.TryGetBinding(out _, out _));
            // Each miss yields exactly one error. Scheme and map errors name the asset, and
            // binding errors name the map/action.
            Assert.Equal("Scheme 'Touch' not found in Controls asset", ValidatorRunner.Validate(noScheme, "ValidateScheme").Errors.Single());
            Assert.Equal($"ActionMap '{bindingId}' not found in Controls asset", ValidatorRunner.Validate(noMap, "ValidateActionMap").Errors.Single());
            Assert.Equal($"Binding '{(GUID)game.id}' not found in Game/Jump action", ValidatorRunner.Validate(noBinding, "ValidateBinding").Errors.Single());
        }

        [Fact]
        public void Helpers_FindBindingsActionsAndControls()
        {
            var asset = NewAsset(out var game);
            var move = game.FindAction("Move");
            var up = move.bindings[1];

            // The same binding id gives index 1 within Move and index 2 within the whole Game map,
            // where it comes after Jump's binding and the composite.
            Assert.True(asset.TryFindBinding(up.id, out int index, out InputAction action));
            Assert.Equal((1, move), (index, action));
            Assert.True(asset.TryFindBinding(up.id, out index, out InputActionMap map));
            Assert.Equal((2, game), (index, map));
            // Searching group Keyboard from index 0 passes over the composite, which has no
            // groups, and finds the up part at index 1.
            Assert.True(move.TryFindBindingByGroup("Keyboard", 0, false, out index));
            Assert.Equal(1, index);
            // Action names match regardless of case, and the Jump found here shows that up does
            // not trigger Jump.
            Assert.True(asset.TryFindActionByName("JUMP", out action));
            Assert.True(up.TriggersAction(move));
            Assert.False(up.TriggersAction(action));

            var keyboard = new Keyboard("enter");
            keyboard["enter"].usages = new[] { new InternedString("Submit") };
            // Child paths and usages match regardless of case: "Enter" finds enter, and "submit"
            // matches Submit.
            Assert.True(keyboard.TryFindChild("<Keyboard>/Enter", 1, out var enter));
            Assert.True(enter.HasUsage("submit"));
            Assert.False(keyboard.TryFindChild("<Keyboard>/tab", 1, out _));
        }

        [Theory]
        [InlineData("XGamepad;Gamepad", "Gamepad", true)]
        [InlineData("Gamepad;Keyboard", "Gamepad", true)]
        [InlineData("XGamepad;GamepadY", "Gamepad", false)]
        [InlineData(null, "Gamepad", false)]
        public void MatchesSingleGroup_AnyWholeGroup(string groups, string group, bool expected)
        {
            // One ';'-separated entry must equal the group as a whole, so GamepadY does not match
            // Gamepad and null groups match nothing.
            Assert.Equal(expected, InputSystemExtensions.MatchesSingleGroup(groups, group));
        }
    }
}
