/*
 * Member and class validation follow the same steps: find the target and its ValidationAttribute,
 * wrap the instance in a ValidationAttributeContext, make it the current context for the duration
 * of one Validate call, and pass the value to validate. Fixes reach the object through FieldWriter
 * by reflection. The current context exists only inside the using block, which is why
 * ValidateAttribute.ApplyFix can be read only during Validate.
 */
using System.Reflection;

namespace Rock.Tests
{
    /// <summary>
    /// Does what the inspector's validator does: builds the attribute context for a member, enters it, validates the member's value.
    /// </summary>
    internal static class ValidatorRunner
    {
        /// <summary>
        /// Covers instance members of any visibility, so private [Validate] methods and properties
        /// are found.
        /// </summary>
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static ValidationErrors Validate(object instance, string memberName, bool applyFix = false)
        {
            // Takes the first member with the name, so the name must exist on the type.
            var member = instance.GetType().GetMember(memberName, Members)[0];
            // Inherited attributes are included.
            var attribute = member.GetCustomAttribute<ValidationAttribute>(true);
            // The single-element member array is the path to the value. The writer holds the
            // member only when it is a field; otherwise it holds null.
            var context = new ValidationAttributeContext(new ValidatorBaseContext { ApplyFix = applyFix, Context = instance }, instance, new MemberInfo[] { member }, new FieldWriter(member as FieldInfo));
            // Disposing the scope ends the current context, which is why ApplyFix throws after the
            // call in ValidateMemberTests.
            using (ValidationAttributeContext.SetContext(context))
            {
                return attribute.Validate(context, GetValue(member, instance));
            }
        }

        /// <summary>Class-level attributes validate the component itself.</summary>
        public static ValidationErrors ValidateClass(object instance, bool applyFix = false)
        {
            var attribute = instance.GetType().GetCustomAttribute<ValidationAttribute>(true);
            var context = new ValidationAttributeContext(new ValidatorBaseContext { ApplyFix = applyFix, Context = instance }, instance, new MemberInfo[0], new FieldWriter(null));
            using (ValidationAttributeContext.SetContext(context))
            {
                return attribute.Validate(context, instance);
            }
        }

        private static object GetValue(MemberInfo member, object instance)
        {
            switch (member)
            {
                case FieldInfo field:
                    return field.GetValue(instance);
                case PropertyInfo property:
                    return property.GetValue(instance);
                default:
                    // Any other member is cast to MethodInfo and called with no arguments, and its
                    // return value becomes the value being validated.
                    return ((MethodInfo)member).Invoke(instance, null);
            }
        }

        /// <summary>Writes a fix into the validated field.</summary>
        private class FieldWriter : IValidatorWriteHandler
        {
            private readonly FieldInfo m_field;

            public FieldWriter(FieldInfo field)
            {
                m_field = field;
            }

            public void Write(ValidatorBaseContext context, object instance, object value)
            {
                // Sets the stored field on the given instance; the context argument is not used.
                m_field.SetValue(instance, value);
            }
        }
    }
}
