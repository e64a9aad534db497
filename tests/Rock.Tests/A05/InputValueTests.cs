/*
 * Exercises the value helpers around bindings. InputParameters parses processor strings, edits
 * entries by case-insensitive name and serializes them back. Scale and stick dead-zone overrides
 * are written into a binding's overrideProcessors while other processors are kept. The DeadZone
 * and Sensitivity value types fill unset fields and handle signs. KeyCode and Key values are
 * converted into each other.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Utilities;
using Xunit;

namespace Rock.Tests
{
    public class InputValueTests
    {
        [Fact]
        public void InputParameters_EditByNameAndSerializeBack()
        {
            var parameters = InputParameters.Parse("Timeout(time=15.2,set=2),NoAim");

            // The match on "Timeout" ignores case, and the name passed in replaces the stored
            // spelling. The new arguments replace the old ones entirely, so set=2 is dropped. An
            // unknown name such as Press is appended.
            parameters.SetParameter("timeout", new NamedValue { name = "time", value = 1.23456f });
            parameters.SetParameter("Press", new NamedValue { name = "behavior", value = 1f });
            // Removal ignores case and returns false once the entry is already gone.
            Assert.True(parameters.RemoveParameter("NOAIM"));
            Assert.False(parameters.RemoveParameter("NoAim"));

            var text = parameters.Serialize();
            // Floats are written rounded to four decimals, so 1.23456 becomes 1.2346.
            Assert.Equal("timeout(time=1.2346),Press(behavior=1)", text);
            Assert.True(InputParameters.Parse(text).TryGetParameter("TIMEOUT", out var timeout));
            Assert.Equal(1.2346f, timeout.GetValueOrDefault("Time").ToSingle(), 4);
            // An argument missing from the parameter yields the supplied default.
            Assert.Equal(7f, timeout.GetValueOrDefault("set", 7f).ToSingle());
        }

        [Fact]
        public void OverrideScaleVector2_SetsMagnitudeAndSignKeepingOtherProcessors()
        {
            Host.Reset();
            var binding = new InputBinding { path = "<Mouse>/delta", processors = "Invert,ScaleVector2(x=-2,y=3)" };

            // A magnitude of 5 keeps each axis's sign, turning x=-2,y=3 into x=-5,y=5. The Invert
            // processor in front is left as it was.
            Assert.True(binding.OverrideScaleVector2(5f));
            Assert.Equal("Invert,ScaleVector2(x=-5,y=5)", binding.overrideProcessors);
            // x is already inverted and null leaves y alone, so nothing changes and the call
            // returns false. Making x positive and inverting y does change the binding, giving (5,
            // -5).
            Assert.False(binding.OverrideScaleVector2(true, null));
            Assert.True(binding.OverrideScaleVector2(false, true));
            Assert.Equal(new Vector2(5f, -5f), binding.GetScaleVector2());
            // A binding without a ScaleVector2 processor returns the fallback it is given.
            Assert.Equal(new Vector2(1f, 2f), new InputBinding { path = "<Mouse>/delta" }.GetScaleVector2(new Vector2(1f, 2f)));
        }

        [Fact]
        public void OverrideStickDeadZone_ZeroAndAbsentReadAsSettings()
        {
            Host.Reset();
            InputSystem.settings.defaultDeadzoneMin = 0.1f;
            var binding = new InputBinding { path = "<Gamepad>/leftStick" };

            // Without a StickDeadzone processor, min reads from defaultDeadzoneMin and max reads
            // 0.925.
            Assert.Equal(new Vector2(0.1f, 0.925f), binding.GetStickDeadZone());
            // A null min with the current max changes nothing. Setting only min still writes a
            // full processor that carries both values.
            Assert.False(binding.OverrideStickDeadZone(null, 0.925f));
            Assert.True(binding.OverrideStickDeadZone(0.2f, null));
            Assert.Equal("StickDeadzone(min=0.2,max=0.925)", binding.overrideProcessors);

            // A stored min of 0 counts as unset and falls back to the 0.1 setting, while max 0.8
            // is kept.
            binding.overrideProcessors = "StickDeadzone(min=0,max=0.8)";
            Assert.Equal(new Vector2(0.1f, 0.8f), binding.GetStickDeadZone());
        }

        [Fact]
        public void DeadZone_OrDefaultFillsUnsetFields()
        {
            Host.Reset();
            // OrDefault replaces only unset fields. A max set on Default keeps the default min of
            // 0.125, and in the last case a max of -1 is treated as unset and becomes 0.925.
            Assert.Equal(new DeadZone(0.125f, 0.8f), DeadZone.Default.WithMax(0.8f).OrDefault());
            Assert.Equal(new DeadZone(0.2f, 0.8f), new DeadZone().WithMinMax(0.2f).OrDefault());
            Assert.Equal(new DeadZone(0.3f, 0.925f), DeadZone.Default.WithMin(0.3f).WithMax(-1f).OrDefault());
        }

        [Fact]
        public void Sensitivity_KeepsSignsAndSetsInversion()
        {
            // WithSensitivity sets both magnitudes to 4 but keeps the signs, so (-2, 3) becomes
            // (-4, 4), and the negative x shows as InvertX.
            var sensitivity = new Sensitivity(-2f, 3f).WithSensitivity(4f);
            Assert.Equal(new Vector2(-4f, 4f), sensitivity.Value);
            Assert.True(sensitivity.InvertX);

            // WithInvert sets the signs from flags, here x positive and y negative. AbsoluteValue
            // drops the signs again.
            sensitivity = sensitivity.WithInvert(false, true);
            Assert.Equal(new Vector2(4f, -4f), sensitivity.Value);
            Assert.Equal(new Vector2(4f, 4f), sensitivity.AbsoluteValue);
            Assert.True(sensitivity.InvertY);
        }

        [Fact]
        public void KeyCodeAndKey_ConvertByName()
        {
            Assert.Equal(Key.W, KeyCode.W.ToKey());
            Assert.Equal(KeyCode.Space, Key.Space.ToKeyCode());
            // A KeyCode with no Key counterpart converts to Key.None.
            Assert.Equal(Key.None, ((KeyCode)1000).ToKey());
        }
    }
}
