/*
 * Checks the inspector attributes from Rock.Unity: whether [Button] and its sibling attributes may
 * run in the current play state, which options their ButtonFlags turn on, and how GroupBreak,
 * Dropdown and MaterialProperty turn constructor arguments into properties. Play state is driven
 * by writing Application.isPlaying. The constructor calls Host.Reset before each test.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using Rock.Unity;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

namespace Rock.Tests
{
    public class InspectorAttributeTests
    {
        /// <summary>
        /// Spawn is private, so Click must search non-public instance methods to find it.
        /// </summary>
        private class Spawner
        {
            public int Spawned;

            [Button(ButtonFlags.Play)]
            private void Spawn()
            {
                Spawned++;
            }
        }

        public InspectorAttributeTests()
        {
            Host.Reset();
        }

        /// <summary>What the inspector does on a click: invoke the [Button] method when its attribute allows it.</summary>
        private static void Click(object target, string method)
        {
            // GetMethod returns null for an unknown name, so callers must pass a name that exists
            // and carries [Button].
            var info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (info.GetCustomAttribute<ButtonAttribute>().CanInvoke)
            {
                info.Invoke(target, null);
            }
        }

        [Fact]
        public void PlayButton_InvokesOnlyInPlayMode()
        {
            var spawner = new Spawner();
            Click(spawner, "Spawn");
            // The first click runs, so this test expects play mode to be on when it starts.
            Assert.Equal(1, spawner.Spawned);

            // After leaving play mode the Play-flag button is skipped, and the count stays at 1.
            Application.isPlaying = false;
            Click(spawner, "Spawn");
            Assert.Equal(1, spawner.Spawned);
        }

        [Theory]
        [InlineData(ButtonFlags.Play, true, true)]
        [InlineData(ButtonFlags.Play, false, false)]
        [InlineData(ButtonFlags.EditorDelayed, false, true)]
        [InlineData(ButtonFlags.EditorDelayed, true, false)]
        [InlineData(ButtonFlags.AlwaysDelayed, true, true)]
        [InlineData(ButtonFlags.Hide, false, false)]
        public void CanInvoke_FollowsFlagsAndPlayState(ButtonFlags flags, bool playing, bool expected)
        {
            // Each flag and play-state pair must give the same answer for all five attribute
            // types. Play runs only while playing, EditorDelayed only outside play, AlwaysDelayed
            // in both, and Hide not outside play.
            Application.isPlaying = playing;
            Assert.Equal(expected, new ButtonAttribute(flags).CanInvoke);
            Assert.Equal(expected, new EditorFieldAttribute(flags).CanInvoke);
            Assert.Equal(expected, new MenuButtonAttribute(flags).CanInvoke);
            Assert.Equal(expected, new SliderAttribute(0, 1) { Flags = flags }.CanInvoke);
            Assert.Equal(expected, new ToggleAttribute { Flags = flags }.CanInvoke);
        }

        [Theory]
        [InlineData(ButtonFlags.AlwaysDelayed, true, false)]
        [InlineData(ButtonFlags.Play | ButtonFlags.RecordUndo, false, true)]
        public void DelayedAndRecordUndo_ComeFromFlags(ButtonFlags flags, bool delayed, bool recordUndo)
        {
            // AlwaysDelayed makes both attributes delayed without undo. Play combined with
            // RecordUndo is not delayed but records undo.
            Assert.Equal(delayed, new ButtonAttribute(flags).IsDelayed);
            Assert.Equal(delayed, new MenuButtonAttribute(flags).IsDelayed);
            Assert.Equal(recordUndo, new ButtonAttribute(flags).RecordUndo);
        }

        /// <summary>
        /// CallerLineNumber makes the compiler fill in the line number of the call site.
        /// </summary>
        private static int Line([CallerLineNumber] int line = 0)
        {
            return line;
        }

        [Fact]
        public void Order_IsTheDeclaringLine()
        {
            // Order is expected to equal the line where the attribute is constructed, so the
            // attribute and Line() must stay on the same source line. Splitting this statement
            // would break the test.
            var (button, line) = (new ButtonAttribute(), Line());
            Assert.Equal(line, button.Order);
        }

        [Theory]
        [InlineData(GroupKind.Vertical, GroupKind.Horizontal)]
        [InlineData(GroupKind.Horizontal, GroupKind.Vertical)]
        [InlineData(GroupKind.Any, GroupKind.Any)]
        public void GroupBreak_InvertsItsGroupKind(GroupKind breakGroup, GroupKind expected)
        {
            // Vertical and Horizontal swap, and Any maps to itself.
            Assert.Equal(expected, new GroupBreakAttribute(breakGroup).Group);
        }

        [Fact]
        public void DropdownPairsValuesWithNames_MaterialPropertySetsMaskBits()
        {
            // After the label, arguments alternate value then name: 1 with "Slow" and 2 with
            // "Fast". The trailing 3 has no name and does not appear in Values.
            var dropdown = new DropdownAttribute("Speed", 1, "Slow", 2, "Fast", 3);
            Assert.Equal(new object[] { 1, 2 }, dropdown.Values);
            Assert.Equal(new[] { "Slow", "Fast" }, System.Array.ConvertAll(dropdown.Names, n => n.text));

            // Each listed ShaderPropertyType sets its bit in PropertyMask. Float was not listed,
            // so its bit is clear.
            var material = new MaterialPropertyAttribute(ShaderPropertyType.Color, ShaderPropertyType.Texture);
            Assert.True(material.PropertyMask.IsSet(ShaderPropertyType.Color));
            Assert.True(material.PropertyMask.IsSet(ShaderPropertyType.Texture));
            Assert.False(material.PropertyMask.IsSet(ShaderPropertyType.Float));
        }
    }
}
