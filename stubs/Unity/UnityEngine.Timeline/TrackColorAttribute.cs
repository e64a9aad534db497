// Stand-in for the Unity engine's UnityEngine.Timeline.TrackColorAttribute: the track's color in the editor.
using System;

namespace UnityEngine.Timeline
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TrackColorAttribute : Attribute
    {
        /// <summary>
        /// The color is not stored here; Unity keeps it in the attribute's color property.
        /// </summary>
        public TrackColorAttribute(float r, float g, float b)
        {
        }
    }
}
