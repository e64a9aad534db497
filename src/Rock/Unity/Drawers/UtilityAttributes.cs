/*
 * Declares attributes that mark methods and properties for extra inspector-style controls: display
 * blocks, editor fields, spacing, group breaks, help boxes, titles, buttons, menu buttons,
 * sliders, text and toggles. Every class derives, directly or through MiscAttribute, from
 * UtilityAttribute, which stores an order, an optional name and tooltip, and a layout group. Each
 * constructor takes a [CallerLineNumber] order, so the compiler fills in the source line where the
 * attribute is written, and attributes further down a file get larger Order values. Several
 * classes hold ButtonFlags and expose CanInvoke, which checks the Play or Editor bit depending on
 * Application.isPlaying when it is read.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Rock.Unity
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class DisplayAttribute : UtilityAttribute
    {
        public string Id;
        public bool HideElementLabels;
        public bool Expanded = true;
        /// <summary>
        /// Stays true for DisplayAttribute's own constructors; every DisplayPlayAttribute
        /// constructor sets it to false.
        /// </summary>
        public bool Editor = true;
        public Position Position;

        public DisplayAttribute([CallerLineNumber] int order = 0) : base(order)
        {
        }

        /// <summary>
        /// Only this overload sets Position; the others leave it at the enum's default value.
        /// </summary>
        public DisplayAttribute(Position position, [CallerLineNumber] int order = 0) : base(order)
        {
            Position = position;
        }

        public DisplayAttribute(string name, [CallerLineNumber] int order = 0) : base(name, order)
        {
        }

        public DisplayAttribute(string name, string tooltip, [CallerLineNumber] int order = 0) : base(name, tooltip,
            order)
        {
        }
    }

    /// <summary>
    /// Differs from DisplayAttribute only in that its constructors clear Editor after the base
    /// constructor has left it true.
    /// </summary>
    public class DisplayPlayAttribute : DisplayAttribute
    {
        public DisplayPlayAttribute([CallerLineNumber] int order = 0) : base(order)
        {
            Editor = false;
        }

        public DisplayPlayAttribute(string name, [CallerLineNumber] int order = 0) : base(name, order)
        {
            Editor = false;
        }

        public DisplayPlayAttribute(string name, string tooltip, [CallerLineNumber] int order = 0) : base(name, tooltip,
            order)
        {
            Editor = false;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class EditorFieldAttribute : UtilityAttribute
    {
        /// <summary>
        /// Application.isPlaying is read on each access, so one attribute can answer differently in
        /// play mode and edit mode. The result is true when Flags shares any bit with Play while
        /// playing, or with Editor otherwise.
        /// </summary>
        public bool CanInvoke => (Flags & (Application.isPlaying ? ButtonFlags.Play : ButtonFlags.Editor)) != 0;
        public ButtonFlags Flags = ButtonFlags.AlwaysDelayed;
        public bool AllowSceneObjects = true;

        /// <summary>
        /// Flags defaults to AlwaysDelayed, matching the field initializer, so omitting the
        /// argument keeps that value.
        /// </summary>
        public EditorFieldAttribute(ButtonFlags flags = ButtonFlags.AlwaysDelayed, string name = null,
            string tooltip = null, [CallerLineNumber] int order = 0) : base(name, tooltip, order)
        {
            Flags = flags;
        }
    }

    public class FixedSpaceAttribute : MiscAttribute
    {
        /// <summary>
        /// Passes false for the flexible flag, so FixedSpace carries the size; spaceKind replaces
        /// the base default of Vertical.
        /// </summary>
        public FixedSpaceAttribute(float space = 6f, GroupKind spaceKind = GroupKind.Any,
            [CallerLineNumber] int order = 0) : base(space, false, order)
        {
            Group = spaceKind;
        }

        /// <summary>
        /// Forwards order explicitly; otherwise the chained call would record a line number inside
        /// this file. Example: isVertical true with the default space gives FixedSpace 6 and Group
        /// Vertical.
        /// </summary>
        public FixedSpaceAttribute(bool isVertical, float space = 6f, [CallerLineNumber] int order = 0) : this(space,
            isVertical ? GroupKind.Vertical : GroupKind.Horizontal, order)
        {
        }
    }

    public class FlexibleSpaceAttribute : MiscAttribute
    {
        /// <summary>
        /// FixedSpace is 0 and FlexibleSpace true, so the flexible flag, not a size, describes this
        /// spacer.
        /// </summary>
        public FlexibleSpaceAttribute(GroupKind spaceKind = GroupKind.Any, [CallerLineNumber] int order = 0) : base(
            0, true, order)
        {
            Group = spaceKind;
        }
    }

    public class GroupBreakAttribute : MiscAttribute
    {
        public GroupBreakAttribute(GroupKind breakGroup = GroupKind.Horizontal, [CallerLineNumber] int order = 0) :
            base(0, false, order)
        {
            // The stored group is the opposite of the argument, so the default Horizontal argument
            // gives a Group of Vertical.
            Group = GetGroup(breakGroup);
        }

        /// <summary>
        /// Swaps Vertical and Horizontal; any other value, including Any, maps to Any.
        /// </summary>
        static GroupKind GetGroup(GroupKind breakGroup)
        {
            switch (breakGroup)
            {
                case GroupKind.Vertical:
                    return GroupKind.Horizontal;
                case GroupKind.Horizontal:
                    return GroupKind.Vertical;
                default:
                    return GroupKind.Any;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class HelpBoxAttribute : UtilityAttribute
    {
        public HelpBoxMessageType MessageType;

        /// <summary>
        /// True when no help text was passed, as with the parameterless constructor, which leaves
        /// Name null.
        /// </summary>
        public bool HasDynamicText => Name == null;

        public HelpBoxAttribute([CallerLineNumber] int order = 0) : base(order)
        {
        }

        public HelpBoxAttribute(string helpText, [CallerLineNumber] int order = 0) : base(helpText, order)
        {
        }

        /// <summary>
        /// Passes an explicit null tooltip so the three-argument base constructor can be reached to
        /// set MessageType.
        /// </summary>
        public HelpBoxAttribute(string helpText, HelpBoxMessageType messageType, [CallerLineNumber] int order = 0) :
            base(helpText, null, order)
        {
            MessageType = messageType;
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class TitleAttribute : UtilityAttribute
    {
        /// <summary>
        /// True only when the title text is null, for example when the parameterless constructor is
        /// used.
        /// </summary>
        public bool HasDynamicText => Name == null;

        public TitleAttribute([CallerLineNumber] int order = 0) : base(order)
        {
        }

        public TitleAttribute(string titleText, [CallerLineNumber] int order = 0) : base(titleText, order)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class ButtonAttribute : UtilityAttribute
    {
        public ButtonFlags Flags;
        public bool CanInvoke => (Flags & (Application.isPlaying ? ButtonFlags.Play : ButtonFlags.Editor)) != 0;
        /// <summary>
        /// Each of these tests a single flag bit and, unlike CanInvoke, does not depend on play
        /// mode.
        /// </summary>
        public bool IsDelayed => (Flags & ButtonFlags.Delayed) != 0;
        public bool RecordUndo => (Flags & ButtonFlags.RecordUndo) != 0;

        public ButtonAttribute(ButtonFlags flags = ButtonFlags.AlwaysDelayed, string name = null,
            string tooltip = null, [CallerLineNumber] int order = 0) : base(name, tooltip, order)
        {
            Flags = flags;
            // Buttons default to a horizontal group, replacing the Vertical set in
            // UtilityAttribute.
            Group = GroupKind.Horizontal;
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class MenuButtonAttribute : UtilityAttribute
    {
        public ButtonFlags Flags;
        public bool ButtonStyle;

        public bool CanInvoke => (Flags & (Application.isPlaying ? ButtonFlags.Play : ButtonFlags.Editor)) != 0;
        public bool IsDelayed => (Flags & ButtonFlags.Delayed) != 0;

        public MenuButtonAttribute(ButtonFlags flags = ButtonFlags.AlwaysDelayed, string name = null,
            string tooltip = null, bool buttonStyle = false, [CallerLineNumber] int order = 0) : base(name, tooltip,
            order)
        {
            Flags = flags;
            ButtonStyle = buttonStyle;
            // Example: buttonStyle true places the entry in a Horizontal group; the default false
            // gives Vertical.
            Group = buttonStyle ? GroupKind.Horizontal : GroupKind.Vertical;
        }
    }

    /// <summary>
    /// Spacing and break markers derive from this class; it only passes order to the base, so Name
    /// and Tooltip stay null.
    /// </summary>
    public abstract class MiscAttribute : UtilityAttribute
    {
        public float FixedSpace;
        public bool FlexibleSpace;

        public MiscAttribute(float space, bool isFlexibleSpace, [CallerLineNumber] int order = 0) : base(order)
        {
            FixedSpace = space;
            FlexibleSpace = isFlexibleSpace;
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class SliderAttribute : UtilityAttribute
    {
        public double Left;
        public double Right;
        /// <summary>
        /// No constructor sets Flags, so it stays AlwaysDelayed unless given as a named argument.
        /// </summary>
        public ButtonFlags Flags = ButtonFlags.AlwaysDelayed;

        public bool CanInvoke => (Flags & (Application.isPlaying ? ButtonFlags.Play : ButtonFlags.Editor)) != 0;

        public SliderAttribute(double left, double right, [CallerLineNumber] int order = 0) : base(order)
        {
            Left = left;
            Right = right;
        }

        public SliderAttribute(string name, double left, double right, [CallerLineNumber] int order = 0) : base(name,
            order)
        {
            Left = left;
            Right = right;
        }

        public SliderAttribute(string name, double left, double right, string tooltip, [CallerLineNumber] int order = 0)
            : base(name, tooltip, order)
        {
            Left = left;
            Right = right;
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class TextAttribute : UtilityAttribute
    {
        public string Id;
        public bool Multiline;
        public bool Expanded = true;

        /// <summary>
        /// Chains with a null text, leaving Name null, and forwards order so the caller's line is
        /// kept.
        /// </summary>
        public TextAttribute(bool multiline = false, [CallerLineNumber] int order = 0) : this(null, multiline, order)
        {
        }

        public TextAttribute(string text, bool multiline = false, [CallerLineNumber] int order = 0) : base(text, order)
        {
            Multiline = multiline;
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class ToggleAttribute : UtilityAttribute
    {
        public ButtonFlags Flags = ButtonFlags.AlwaysDelayed;

        public bool CanInvoke => (Flags & (Application.isPlaying ? ButtonFlags.Play : ButtonFlags.Editor)) != 0;

        public ToggleAttribute([CallerLineNumber] int order = 0) : base(order)
        {
        }

        public ToggleAttribute(string name, [CallerLineNumber] int order = 0) : base(name, order)
        {
        }

        public ToggleAttribute(string name, string tooltip, [CallerLineNumber] int order = 0) : base(name, tooltip,
            order)
        {
        }
    }

    public abstract class UtilityAttribute : Attribute
    {
        public int Order;
        public string Name;
        public string Tooltip;
        /// <summary>
        /// Vertical unless a subclass constructor assigns another group.
        /// </summary>
        public GroupKind Group = GroupKind.Vertical;

        /// <summary>
        /// Both shorter overloads chain here with nulls for the missing name and tooltip.
        /// </summary>
        public UtilityAttribute(int order) : this(null, null, order)
        {
        }

        public UtilityAttribute(string name, int order) : this(name, null, order)
        {
        }

        /// <summary>
        /// Only this constructor assigns the fields; the other two reach it through chaining.
        /// </summary>
        public UtilityAttribute(string name, string tooltip, int order)
        {
            Order = order;
            Name = name;
            Tooltip = tooltip;
        }
    }
}
