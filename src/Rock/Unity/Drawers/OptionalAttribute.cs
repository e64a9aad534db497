/*
 * Field validation for components. It looks up a component of the member's return type on the same
 * GameObject and compares that component's GameObject with the assigned value's. On a mismatch, it
 * either writes the found component as the fix or reports whether the component exists but is
 * unassigned, or is missing while something else is assigned.
 */
using System;
using UnityEngine;

namespace Rock.Unity
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class OptionalAttribute : ValidationAttribute
    {
        public bool ShowFix = true;

        public OptionalAttribute()
        {
        }

        public override ValidationErrors Validate(ValidationAttributeContext context, object value)
        {
            var component = context.Instance as Component;
            // Comparing as object bypasses Unity's destroyed-object check, so only an instance
            // that is not a Component reaches the final error.
            if ((object)component != null)
            {
                var returnType = context.Member.GetReturnType();
                var child = component.GetComponent(returnType);
                if (child.GetGameObject() != ((UnityEngine.Object) value).AsGameObject())
                {
                    if (ShowFix && context.ApplyFix)
                    {
                        // When the fix is applied, the found component is written even if it is
                        // null, and no error is returned.
                        context.WriteFixValue(child);
                    }
                    else
                    {
                        if (child != null)
                            return ValidationErrors.Create($"Component {returnType.Name} exists, but it's not assigned",
                                ShowFix);

                        return ValidationErrors.Create(
                            $"Component {returnType.Name} does not exist on the GameObject, but something else is assigned",
                            ShowFix);
                    }
                }

                return ValidationErrors.None;
            }
            
            return "OptionalAttribute is valid only on fields of Component / MonoBehaviour";
        }
    }
}
