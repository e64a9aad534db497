/*
 * Field validation for Object and Object[] fields. Each object must be non-null unless the
 * attribute is nullable, and must pass IsSetActiveSupported. ObjectTypes is built once, in the
 * static constructor, from the type names in UnityObjectExtensions.SetActiveObjectTypes, and is
 * quoted in the error message.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Rock.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SetActiveSupportedAttribute : NotNullAttribute
    {
        public static readonly string ObjectTypes;

        /// <summary>
        /// Implicitly chains to NotNullAttribute(), so the field is not nullable.
        /// </summary>
        public SetActiveSupportedAttribute()
        {
        }

        public SetActiveSupportedAttribute(bool nullable) : base(nullable)
        {
        }

        public override ValidationErrors Validate(ValidationAttributeContext context, object value)
        {
            var fieldType = ((FieldInfo)context.Member).FieldType;
            // Any other field type returns a usage error before the value is examined.
            if (fieldType != typeof(UnityEngine.Object) && fieldType != typeof(UnityEngine.Object[]))
                return "SetActiveSupportedAttribute is valid only on fields of type 'Object' or 'Object[]'";

            if (value is UnityEngine.Object[] arr)
            {
                var res = ValidationErrors.None;
                // Errors from each element are added together, so an array with two bad entries
                // reports two messages.
                foreach (var obj in arr)
                    res += Validate(obj);

                return res;
            }

            return Validate(value as UnityEngine.Object);
        }

        public ValidationErrors Validate(UnityEngine.Object value)
        {
            if (value == null)
            {
                if (!Nullable)
                    return "Field cannot be empty: ";
                return ValidationErrors.None;
            }

            if (!value.IsSetActiveSupported())
                return "Expecting " + ObjectTypes + ": ";

            return ValidationErrors.None;
        }

        static SetActiveSupportedAttribute()
        {
            ObjectTypes = UnityObjectExtensions.SetActiveObjectTypes.Select(s => s.Name).JoinString(", ");
        }
    }
}
