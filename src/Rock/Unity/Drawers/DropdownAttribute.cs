/*
 * PropertyAttribute with a title that splits alternating value and name arguments into parallel
 * Values and Names arrays.
 */
using UnityEngine;

namespace Rock.Unity
{
    public class DropdownAttribute : PropertyAttribute
    {
        public readonly string Title;
        public readonly object[] Values;
        public readonly GUIContent[] Names;

        public DropdownAttribute(string title, params object[] valuesAndNames)
        {
            Title = title;

            var count = valuesAndNames.Length / 2;
            Values = new object[count];
            Names = new GUIContent[count];

            // Arguments are read two at a time, and the integer halving drops an odd trailing
            // argument, e.g. 5 arguments give 2 entries.
            for (int i = 0; i < count; i++) {
                Values[i] = valuesAndNames[i * 2];
                Names[i] = new GUIContent(valuesAndNames[i * 2 + 1].ToString());
            }
        }
    }
}
