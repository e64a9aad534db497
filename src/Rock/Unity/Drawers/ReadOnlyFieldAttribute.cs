/*
 * PropertyAttribute with no settings; Definition applies it to its serialized asset id.
 */
using UnityEngine;

namespace Rock.Unity
{
    public class ReadOnlyFieldAttribute : PropertyAttribute
    {
        public ReadOnlyFieldAttribute()
        {
        }
    }
}
