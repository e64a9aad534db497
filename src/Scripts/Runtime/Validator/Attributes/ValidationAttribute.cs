/*
 * Base for validation attributes: subclasses turn a member's value into ValidationErrors, and Mode
 * controls inspector display, with ShowInInspector as a boolean view of it.
 */
using System;
using Rock;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
public abstract class ValidationAttribute : PropertyAttribute {
    public ValidationInspectorMode Mode = ValidationInspectorMode.Always;

    public bool ShowInInspector {
        // Any mode other than Never counts as shown, and setting true always stores Always.
        get => Mode != ValidationInspectorMode.Never;
        set => Mode = value ? ValidationInspectorMode.Always : ValidationInspectorMode.Never;
    }

    public abstract ValidationErrors Validate(ValidationAttributeContext context, object value);
}
