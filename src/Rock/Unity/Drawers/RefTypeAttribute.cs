/*
 * NotNullAttribute that also checks a field's runtime type. The value must be null, match Type
 * through Is, or be a list whose non-null items all match. ShowComponentSelect is true only when
 * ComponentSelect is set and Type is an interface, a Component type or UnityEngine.Object.
 */
using System;
using System.Collections;

namespace Rock.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class RefTypeAttribute : NotNullAttribute
    {
        public const string ObjectMember = "m_object";

        public Type Type;
        public bool ComponentSelect;

        public bool ShowComponentSelect => ComponentSelect && (Type.IsInterface || Type.Is<UnityEngine.Component>() || Type == typeof(UnityEngine.Object));

        public RefTypeAttribute(Type type) : this(type, false)
        {
        }

        public RefTypeAttribute(Type type, bool nullable) : base(nullable)
        {
            Type = type;
        }

        public RefTypeAttribute(Type type, bool nullable, bool componentSelect) : base(nullable)
        {
            Type = type;
            ComponentSelect = componentSelect;
        }

        public bool IsValidType(object value)
        {
            // Null passes the type check, and the base check decides whether an empty value is
            // allowed.
            if (value is null)
                return true;
            
            if (value.GetType().Is(Type))
                return true;

            // A list passes when its non-null items match, even if the list type does not, e.g. a
            // List<object> holding two matching components.
            if (value is IList list)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    var item = list[i];
                    if (item != null && !item.GetType().Is(Type))
                        return false;
                }
                return true;
            }

            return false;
        }

        public override ValidationErrors Validate(ValidationAttributeContext context, object value)
        {
            // Errors are accumulated, so one value can collect both the base emptiness message and
            // the type message.
            var result = base.Validate(context, value);

            if (!IsValidType(value))
                result += $"RefType member has unexpected type '{value.GetType().Name}', expected type '{Type}': ";
            return result;
        }
    }
}
