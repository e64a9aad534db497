/*
 * PropertyAttribute that bundles OptionFlags, a label path and a height. Height stays at -1 unless
 * a constructor sets it.
 */
using UnityEngine;

namespace Rock.Unity
{
    public class OptionsAttribute : PropertyAttribute
    {
        public OptionFlags Flags;
        public string LabelPath;

        /// <summary>
        /// True only when every bit of flag is set, e.g. Flags A|B tested with A|C gives false.
        /// </summary>
        public bool HasFlag(OptionFlags flag) => (Flags & flag) == flag;

        public float Height = -1f;

        public OptionsAttribute()
        {
        }

        public OptionsAttribute(float height)
        {
            Height = height;
        }

        public OptionsAttribute(OptionFlags flags)
        {
            Flags = flags;
        }

        public OptionsAttribute(float height, OptionFlags flags)
        {
            Height = height;
            Flags = flags;
        }
    }
}
