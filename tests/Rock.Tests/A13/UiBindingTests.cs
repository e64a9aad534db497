/*
 * Tests the UI binding layer, in which a UiController reads named members of a source object each
 * frame through binders from UiBinderCache, pushes the values into UI property components, and
 * writes user edits back to the source. Each scene is built on an inactive GameObject so private
 * fields can be set by reflection before activation runs component setup. The tests check change
 * versions, member lookup on derived types, rebinding when the source changes, actions held until
 * the next bind, enums stored as signed longs, and the SyncSafe, ReadSafe and BindSafe helpers.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    /// <summary>
    /// Blue has a negative value so the enum test can check sign handling when values are stored as
    /// long.
    /// </summary>
    public enum SourceColor { Red, Green, Blue = -5 }

    /// <summary>
    /// Source with a call counter, a get-only property, settable properties, and a method that
    /// writes into a StringBuilder.
    /// </summary>
    public class BindingSource : MonoBehaviour
    {
        public int Fired;
        public float Speed => 1f;
        public SourceColor Color { get; set; }
        public string Name { get; set; }
        public void Fire() => Fired++;
        public void Describe(StringBuilder output) => output.Append("named ").Append(Name);
    }

    public class DerivedBindingSource : BindingSource
    {
        /// <summary>
        /// Hides the base Speed with a new property; binding on the derived type picks this one,
        /// giving 2 instead of 1.
        /// </summary>
        public new float Speed => 2f;
    }

    public class UiBindingTests
    {
        internal static Binding Bind(string member, UiProperty property) => new Binding { PropertyName = member, UiProperty = property };

        /// <summary>An inactive GameObject; the caller adds components, sets fields as a scene would, then activates it.</summary>
        internal static GameObject Scene(string name = "ui")
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        internal static UiController Controller(GameObject go, Object source, params Binding[] bindings)
        {
            // Sets the private source and binding fields through Set while the object is still
            // inactive.
            return go.AddComponent<UiController>().Set("m_source", source).Set("m_bindings", bindings);
        }

        [Fact]
        public void Controller_PushesSourceValuesEachFrame_AndWritesUserEditsBack()
        {
            Host.Reset();
            var go = Scene();
            var source = go.AddComponent<TestSource>();
            var number = go.AddComponent<NumericFormatter>();
            var toggle = go.AddComponent<WorldBoolToggle>();
            Controller(go, source, Bind("Float", number), Bind("Bool", toggle));
            go.SetActive(true);

            source.Float = 2.5f;
            Host.Frame();
            Assert.Equal(2.5f, number.Value.AsFloat);
            // Version rises only when the pushed value changes: a frame with the same value leaves
            // it alone, and a new value raises it by one.
            int version = number.Version;
            Host.Frame();
            Assert.Equal(version, number.Version);
            source.Float = 3f;
            Host.Frame();
            Assert.Equal(version + 1, number.Version);

            // Toggling the control writes true back to the source's Bool on the next frame, and
            // the toggle then shows the new value.
            toggle.Toggle(null);
            Host.Frame();
            Assert.True(source.Bool);
            Assert.True(toggle.Value);
        }

        [Fact]
        public void BinderCache_NearestMember_CachedPerKey_EmptyNameBindsTheSourceItself()
        {
            Host.Reset();
            var go = Scene();
            var source = go.AddComponent<DerivedBindingSource>();
            var number = go.AddComponent<NumericFormatter>();
            var self = go.AddComponent<GameObjectUiProperty>();
            go.SetActive(true);

            UiBinder binder = UiBinderCache.GetBinder(typeof(DerivedBindingSource), "Speed", number);
            // Binders are cached per source type, member name and property, so the same instance
            // comes back.
            Assert.Same(binder, UiBinderCache.GetBinder(typeof(DerivedBindingSource), "Speed", number));
            int version = 0;
            binder.Bind(source, number, ref version);
            Assert.Equal(2f, number.Value.AsFloat);
            // An unknown member name gives null rather than a binder.
            Assert.Null(UiBinderCache.GetBinder(typeof(DerivedBindingSource), "Missing", number));

            // An empty member name binds the source object itself, here the GameObject.
            UiBinderCache.GetBinder(typeof(GameObject), "", self).Bind(go, self, ref version);
            Assert.Same(go, self.Value);
        }

        [Fact]
        public void Controller_RebindsOnSourceTypeChange_WarnsOnUnbindable_ValidateListsBadBindings()
        {
            Host.Reset();
            var go = Scene();
            var first = go.AddComponent<BindingSource>();
            var second = go.AddComponent<DerivedBindingSource>();
            var speed = go.AddComponent<NumericFormatter>();
            var missing = go.AddComponent<NumericFormatter>();
            var controller = Controller(go, first, Bind("Speed", speed));
            go.SetActive(true);
            Host.Frame();
            Assert.Equal(1f, speed.Value.AsFloat);
            Assert.Null(Validate(controller));

            // Swapping in a source of a different type makes the controller rebind Speed to the
            // derived member on the next frame.
            controller.Set("m_source", second);
            Host.Frame();
            Assert.Equal(2f, speed.Value.AsFloat);

            controller.Set("m_bindings", new[] { Bind("Speed", speed), Bind("Missing", missing) });
            // The unbindable member logs a warning during the frame, and ValidateBindings reports
            // exactly one bad binding, which names it.
            string log = ConsoleCapture.All(() => Host.Frame());
            Assert.Contains("Cannot bind property", log);
            Assert.Contains("Missing", Assert.Single(Validate(controller)));
        }

        /// <summary>
        /// Calls the non-public ValidateBindings on UiControllerBase by reflection; it returns null
        /// when every binding is valid.
        /// </summary>
        private static List<string> Validate(UiController controller) =>
            (List<string>) typeof(UiControllerBase).GetMethod("ValidateBindings", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(controller, null);

        [Fact]
        public void UiAction_EachInvokeCallsTheBoundMethodOnceOnNextBind()
        {
            Host.Reset();
            var go = Scene();
            var source = go.AddComponent<BindingSource>();
            var action = go.AddComponent<UiAction>();
            Controller(go, source, Bind("Fire", action));
            go.SetActive(true);
            Host.Frame();
            Assert.Equal(0, source.Fired);

            // Both invocations before the frame call Fire once each at the next bind, and a later
            // frame calls it no more.
            action.InvokeAction();
            action.InvokeAction();
            Host.Frame();
            Assert.Equal(2, source.Fired);
            Host.Frame();
            Assert.Equal(2, source.Fired);
        }

        [Fact]
        public void EnumBinder_ReadsAndWritesEnumsAsSignedLongs()
        {
            Host.Reset();
            var go = Scene();
            var source = go.AddComponent<BindingSource>();
            var red = new GameObject("red");
            var blue = new GameObject("blue");
            var other = new GameObject("other");
            var enumSwitch = go.AddComponent<WorldEnumSwitch>().Set("m_default", other).Set("m_states", new[]
            {
                new WorldEnumSwitch.Item { EnumValue = "Red", EnabledObject = red },
                new WorldEnumSwitch.Item { EnumValue = "Blue", EnabledObject = blue },
            });
            Controller(go, source, Bind("Color", enumSwitch));
            go.SetActive(true);

            source.Color = SourceColor.Blue;
            Host.Frame();
            // The enum is held as a signed long along with its enum type, so Blue reads as -5.
            Assert.Equal(-5L, enumSwitch.Value.Value);
            Assert.Equal(typeof(SourceColor), enumSwitch.Value.EnumType);
            // The item whose name matches the value is active; Green has no item, so only the
            // default object becomes active.
            Assert.Equal((false, true, false), (red.activeSelf, blue.activeSelf, other.activeSelf));

            source.Color = SourceColor.Green;
            Host.Frame();
            Assert.Equal((false, false, true), (red.activeSelf, blue.activeSelf, other.activeSelf));

            // An accessor built from the setter alone cannot read, but setting -5 still stores
            // Blue.
            var accessor = EnumAccessor<BindingSource>.Get(null, typeof(BindingSource).GetProperty("Color").GetSetMethod());
            Assert.False(accessor.CanRead);
            accessor.SetValue(source, -5);
            Assert.Equal(SourceColor.Blue, source.Color);
        }

        [Fact]
        public void CodeSync_ReadSafeCallsBackOncePerOutputChange_BindSafeIgnoresNull()
        {
            Host.Reset();
            var go = Scene();
            var toggle = go.AddComponent<WorldBoolToggle>();
            // The BindSafe call that follows runs on a null toggle and must simply return without
            // throwing.
            go.SetActive(true);
            ((WorldBoolToggle) null).BindSafe(true);

            int version = 0, calls = 0;
            toggle.SetControlEnabled(null);
            // The first SyncSafe after SetControlEnabled reports a change and calls back once with
            // true; the next call finds no change, returns false, and does not call back, while
            // the toggle's own Value stays false.
            Assert.True(toggle.SyncSafe(false, ref version, v => { Assert.True(v); calls++; }));
            Assert.False(toggle.SyncSafe(false, ref version, v => calls++));
            Assert.Equal(1, calls);
            Assert.False(toggle.Value);

            toggle.SetControlDisabled(null);
            string context = null;
            // After SetControlDisabled, ReadSafe reports a change and passes data whose Context is
            // the given string and whose Value is false.
            Assert.True(toggle.ReadSafe("ctx", ref version, d => context = d.Context + d.Value));
            Assert.Equal("ctxFalse", context);
        }
    }
}
