/*
 * Class-level validation, stackable and inherited, that checks a component's GameObject for each
 * listed component type. When a fix is being applied and ShowFix is set, missing types are added
 * with undo recording and the object is marked dirty. Otherwise each missing type adds an error.
 */
using System;
using UnityEngine;

namespace Rock.Unity
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class ValidateComponentAttribute : ValidationAttribute
    {
        public readonly Type[] RequiredComponents;
        public bool ShowFix = true;
        
        public ValidateComponentAttribute(params Type[] requiredComponents)
        {
            RequiredComponents = requiredComponents;
        }
        
        public override ValidationErrors Validate(ValidationAttributeContext context, object value)
        {
            if (value is Component comp)
            {
                var res = ValidationErrors.None;

                foreach (var type in RequiredComponents)
                {
                    if (!comp.TryGetComponent(type, out _))
                    {
                        if (ShowFix && context.ApplyFix)
                        {
                            EditorUtils.RecordUndoAddComponent(comp.gameObject, type);
                            EditorUtils.SetDirty(comp.gameObject);
                        }
                        else
                        {
                            res += $"Required component {type.Name} is missing";
                        }
                    }
                }
                // Errors are rewrapped so their fix flag follows ShowFix. When every type is
                // present, the list stays empty.
                return ValidationErrors.Create(res.Errors, ShowFix);
            }

            // Any value that is not a Component, null included, gets this usage error.
            return "ValidateComponentAttribute is valid only on types which inherit Component / MonoBehaviour";
        }
    }
}
