/*
 * ValidationAttribute that reports an empty field unless it was constructed as nullable, along
 * with the static IsNull helpers it relies on. IsNull counts the following as empty: null,
 * destroyed Unity objects, null or empty strings, enums whose numeric value is zero, INullable
 * values that report IsNull, arrays holding any empty element, and lazy-load references whose
 * instance id is zero or refers to no existing object.
 */
using System;
using System.Reflection;
using Object = UnityEngine.Object;

namespace Rock.Unity
{
    public class NotNullAttribute : ValidationAttribute
    {
        public bool Nullable => m_nullable;
        private bool m_nullable;

        public NotNullAttribute() : this(false)
        {
        }

        protected NotNullAttribute(bool nullable)
        {
            ShowInInspector = false;
            m_nullable = nullable;
        }

        public override ValidationErrors Validate(ValidationAttributeContext context, object value)
        {
            // A nullable attribute skips the check entirely. Otherwise an empty value returns the
            // message, which ends in ": ".
            if (Nullable || !IsNull(value))
                return ValidationErrors.None;
            return "Field cannot be empty: ";
        }

        public static bool IsNull(FieldInfo field, object instance)
        {
            var value = field.GetValue(instance);
            return IsNull(value) || HasNullElement(value);
        }

        static bool HasNullElement(object value)
        {
            if (value.TryCast<object, Array>(out var arr))
                foreach (var elem in arr)
                    if (IsNull(elem))
                        return true;
            return false;
        }

        public static bool IsNull(object obj)
        {
            if (obj == null)
                return true;

            // Unity's overloaded == makes a destroyed object equal null, so a stale reference
            // counts as empty.
            if (obj.TryCast<object, Object>(out var unityObj))
                return unityObj == null;

            if (obj is string str)
                return string.IsNullOrEmpty(str);
            // An enum whose value is 0 counts as empty, e.g. a flags enum with no bits set.
            if (obj is Enum enumValue)
                return ((IConvertible)enumValue).ToUInt64(null) == 0;

            if (obj is INullable nullableValue)
                return nullableValue.IsNull;

            if (obj.TryCast<object, Array>(out var array))
            {
                foreach (var element in array)
                {
                    if (IsNull(element))
                        return true;
                }

                return false;
            }

            if (LazyLoadReferenceHelper.TryGetInstanceId(obj, out var instanceId))
                return instanceId == 0 || !Internals.UnityEngineUtility.DoesObjectWithInstanceIDExist(instanceId);

            return false;
        }
    }
}
