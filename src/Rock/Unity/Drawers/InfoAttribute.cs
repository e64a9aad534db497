/*
 * Field-only PropertyAttribute that stores a text string given at construction and has no other
 * settings.
 */
using System;
using UnityEngine;

namespace Rock.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class InfoAttribute : PropertyAttribute
    {
        public string Text;

        public InfoAttribute(string text)
        {
            Text = text;
        }
    }
}
