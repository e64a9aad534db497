/*
 * Tests for screen handling: keeping the selection, the screen stack, closing on cancel, and the
 * UiData binding path. Screens come from the Screen helper with a Selectable default element. Keys
 * are bound as enabled actions over a test Keyboard, and KeyPress makes one press at the start of
 * the next frame. Tests drive the scene with Host.Frame and check the EventSystem selection, the
 * stack and active flags.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.UI;
using Xunit;
using static Rock.Tests.UiBindingTests;

namespace Rock.Tests
{
    /// <summary>
    /// Uses itself as the generic argument, so the test can read Instance typed as this class.
    /// </summary>
    public class TestScreens : UiScreenManager<TestScreens>
    {
    }

    /// <summary>Presses and releases a key early in the frame, as the player would.</summary>
    [DefaultExecutionOrder(-5000)]
    public class KeyPress : MonoBehaviour
    {
        /// <summary>
        /// A test sets this to the control to press. It is cleared after use, so each assignment
        /// gives exactly one press.
        /// </summary>
        public InputControl Key;

        /// <summary>
        /// The low execution order runs this before scripts at the default order, so the press
        /// happens before they update in that frame.
        /// </summary>
        private void Update()
        {
            if (Key != null)
            {
                // Writing 1 then 0 in one Update gives a press and release without the key staying
                // held.
                InputState.Change(Key, 1f);
                InputState.Change(Key, 0f);
                Key = null;
            }
        }
    }

    /// <summary>
    /// Does nothing on cancel. It sits on the dialog's selected element so that element has a
    /// cancel handler.
    /// </summary>
    public class EmptyCancelHandler : MonoBehaviour, ICancelHandler
    {
        public void OnCancel(BaseEventData eventData)
        {
        }
    }

    public class UiScreenTests
    {
        private static EventSystem Events() => new GameObject("events").AddComponent<EventSystem>();

        /// <summary>
        /// Builds a screen under parent with the given active state and a child Selectable as
        /// DefaultActiveElement. A null parent and false give an inactive template used as a
        /// prefab.
        /// </summary>
        private static UiScreen Screen(string name, Transform parent, bool active)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            go.SetActive(active);
            var screen = go.AddComponent<UiScreen>();
            screen.DefaultActiveElement = new GameObject(name + " button");
            screen.DefaultActiveElement.transform.SetParent(go.transform);
            screen.DefaultActiveElement.AddComponent<Selectable>();
            return screen;
        }

        /// <summary>
        /// Creates and enables an action on the keyboard path for key, wrapped as a reference for
        /// the manager's fields.
        /// </summary>
        private static InputActionReference Key(Keyboard keyboard, string key)
        {
            var action = new InputAction(key, "<Keyboard>/" + key);
            action.Enable();
            return InputActionReference.Create(action);
        }

        [Fact]
        public void SelectionKeeper_KeepsSelectionUnderRoot_RemembersOrFindsFirstNavigable()
        {
            Host.Reset();
            var events = Events();
            var root = Scene("root");
            var keeper = root.AddComponent<ActiveUiSelection>();
            // Children are added in order, so first is the first one both interactable and
            // navigable.
            Selectable Child(string name)
            {
                var child = new GameObject(name).AddComponent<Selectable>();
                child.transform.SetParent(root.transform);
                return child;
            }
            Child("disabled").interactable = false;
            Child("unnavigable").navigation = new Navigation { mode = Navigation.Mode.None };
            var first = Child("first").gameObject;
            var second = Child("second").gameObject;
            var outside = new GameObject("outside");
            root.SetActive(true);

            // On the first frame the keeper skips the disabled and the Navigation.None children,
            // keeps first and selects it in the EventSystem.
            Host.Frame();
            Assert.Same(first, keeper.ActiveElement);
            Assert.Same(first, events.currentSelectedGameObject);
            events.SetSelectedGameObject(second);
            Host.Frame();
            Assert.Same(second, keeper.ActiveElement);
            // A selection outside root is undone on the next frame by restoring the remembered
            // element.
            events.SetSelectedGameObject(outside);
            Host.Frame();
            Assert.Same(second, events.currentSelectedGameObject);
            // Once the remembered element is inactive, the keeper searches again and lands on
            // first.
            second.SetActive(false);
            events.SetSelectedGameObject(outside);
            Host.Frame();
            Assert.Same(first, events.currentSelectedGameObject);
        }

        [Fact]
        public void ScreenStack_OpenCloseByPrefabOrName_PopsScreensHiddenFromOutside_InputOnlyWhileOpen()
        {
            Host.Reset();
            var events = Events();
            var keyboard = new Keyboard("escape");
            InputSystem.AddDevice(keyboard);
            var go = Scene("screens");
            var input = go.AddComponent<InputComponent>();
            var group = go.AddComponent<CanvasGroup>();
            var manager = go.AddComponent<TestScreens>().Set("m_inputComponent", input).Set("m_group", group).Set("m_closeScreen", Key(keyboard, "escape"));
            var press = go.AddComponent<KeyPress>();
            var main = Screen("main", go.transform, true);
            var prefab = Screen("shop", null, false);
            go.SetActive(true);
            // On activation the manager becomes Instance and takes main, already active under it,
            // as top screen with its default element selected.
            Assert.Same(manager, TestScreens.Instance);
            Assert.Same(main, manager.TopScreen);
            Assert.Same(main.DefaultActiveElement, events.currentSelectedGameObject);

            // Opening a prefab instantiates a copy under the manager and hides the screen beneath.
            // Opening the same prefab again returns that copy, not a second one.
            var shop = manager.Open(prefab);
            Assert.NotSame(prefab, shop);
            Assert.Same(go.transform, shop.transform.parent);
            Assert.Equal((false, true), (main.gameObject.activeSelf, shop.gameObject.activeSelf));
            Assert.Same(shop, manager.Open(prefab));

            // Deactivating and reactivating the manager keeps both screens on the stack.
            go.SetActive(false);
            go.SetActive(true);
            Assert.Equal(2, manager.ScreenStack.Count);

            // With a screen open, the canvas group is interactable after a frame. The escape press
            // then closes shop and shows main again.
            Host.Frame();
            Assert.True(group.interactable);
            press.Key = keyboard["escape"];
            Host.Frame();
            Assert.Same(main, manager.TopScreen);
            Assert.Equal((true, false), (main.gameObject.activeSelf, shop.gameObject.activeSelf));

            // Opening by name resolves the stored lazy reference to the same prefab, so the
            // existing shop copy comes back.
            NamedAssetStorage.SetAsset("Shop", new LazyLoadReference<UiScreen>(prefab));
            Assert.Same(shop, manager.Open("Shop"));
            // Closing main, which lies below shop, returns true and leaves nothing open. On the
            // next frame the manager is inactive and its input component disabled.
            Assert.True(manager.Close(main));
            Host.Frame();
            Assert.False(manager.IsActive);
            Assert.False(input.enabled);

            // Screens deactivated from outside are dropped on the next frame, leaving no top
            // screen.
            manager.Open(main);
            shop.gameObject.SetActive(false);
            main.gameObject.SetActive(false);
            Host.Frame();
            Assert.Null(manager.TopScreen);
        }

        [Fact]
        public void CancelClose_ClosesTopScreenUnlessTheSelectionHandlesCancel_CollapsedDropdownDoesNotBlock()
        {
            Host.Reset();
            var events = Events();
            var keyboard = new Keyboard("escape", "backspace");
            InputSystem.AddDevice(keyboard);
            var go = Scene("screens");
            var input = go.AddComponent<InputComponent>();
            // Escape stays on the manager, while backspace goes to the cancel component and is the
            // key pressed below.
            var manager = go.AddComponent<UiScreenManager>().Set("m_inputComponent", input).Set("m_closeScreen", Key(keyboard, "escape"));
            go.AddComponent<UiScreenManagerCloseScreenOnCancel>().Set("m_manager", manager).Set("m_cancel", Key(keyboard, "backspace"));
            var press = go.AddComponent<KeyPress>();
            var main = Screen("main", go.transform, true);
            var dialog = Screen("dialog", go.transform, true);
            var dropdown = dialog.DefaultActiveElement.AddComponent<TMP_Dropdown>();
            dialog.DefaultActiveElement.AddComponent<EmptyCancelHandler>();
            go.SetActive(true);
            // Set after activation and before the first frame, so the presses below reach the
            // manager only through the backspace action.
            manager.Set("UseNavigationEvents", false);
            Host.Frame();
            // The dialog, added last, is the top screen. Its element carries both the dropdown and
            // a cancel handler.
            events.SetSelectedGameObject(dialog.DefaultActiveElement);

            // While the dropdown is expanded, backspace leaves the dialog open.
            dropdown.IsExpanded = true;
            press.Key = keyboard["backspace"];
            Host.Frame();
            Assert.Same(dialog, manager.TopScreen);

            // Once collapsed, the dropdown no longer blocks, and the same press closes the dialog
            // despite the element's cancel handler.
            dropdown.IsExpanded = false;
            press.Key = keyboard["backspace"];
            Host.Frame();
            Assert.Same(main, manager.TopScreen);
        }

        [Fact]
        public void MiniBinding_UiDataMapsExposedNamesToSourceProperties_ProgressBarAndTextDisplay()
        {
            Host.Reset();
            var root = Scene("data");
            var source = root.AddComponent<TestSource>();
            source.Float = 1.5f;
            var data = root.AddComponent<UiData>();
            data.Source = source;
            // Exposes source's Float as progress and Char as letter. Children look members up by
            // these exposed names.
            data.Bindings = new[]
            {
                new UiData.Binding { MemberName = "Float", ExposedName = "progress" },
                new UiData.Binding { MemberName = "Char", ExposedName = "letter" },
            };
            var child = new GameObject("child");
            child.transform.SetParent(root.transform);
            var bar = child.AddComponent<TestProgressBar>();
            bar.Bar = new GameObject("bar");
            bar.FullValue = 2;
            bar.Value = new UiBindingNumber { PropertyName = "progress" };
            var text = child.AddComponent<TestTextDisplay>();
            text.Text = child.AddComponent<TextMeshPro>();
            text.TextFormat = "{0} {1:0.00}";
            text.Arguments = new[] { new UiBindingTextArgument { PropertyName = "letter" }, new UiBindingTextArgument { PropertyName = "progress" } };
            root.SetActive(true);

            Host.Frame();
            // With FullValue 2, progress 1.5 scales the bar to 1.5 / 2 = 0.75 on z. The text shows
            // Char as a and progress with two decimals.
            Assert.Equal(0.75f, bar.Bar.transform.localScale.z);
            Assert.Equal("a 1.50", text.Text.text);

            // Writing through the bar's binding sets source.Float to 1, and the text follows on
            // the next frame.
            bar.Value.Value = 1f;
            Host.Frame();
            Assert.Equal(1f, source.Float);
            Assert.Equal("a 1.00", text.Text.text);
        }
    }
}
