// Stand-in for the Unity engine's UnityEngine.Timeline.TrackClipTypeAttribute: the clip asset type a track accepts.
using System;

namespace UnityEngine.Timeline
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TrackClipTypeAttribute : Attribute
    {
        /// <summary>
        /// The clip type is not stored here; Unity keeps it on the attribute.
        /// </summary>
        public TrackClipTypeAttribute(Type clipClass)
        {
        }
    }
}
