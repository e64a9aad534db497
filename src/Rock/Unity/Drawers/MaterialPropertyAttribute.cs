/*
 * PropertyAttribute that folds the given ShaderPropertyType values into an EnumMask. With no
 * arguments, the mask keeps its default value.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace Rock.Unity
{
    public class MaterialPropertyAttribute : PropertyAttribute
    {
        public EnumMask<ShaderPropertyType> PropertyMask;

        public MaterialPropertyAttribute(params ShaderPropertyType[] propertyTypes)
        {
            foreach (var propertyType in propertyTypes)
                PropertyMask.Set(propertyType);
        }
    }
}
