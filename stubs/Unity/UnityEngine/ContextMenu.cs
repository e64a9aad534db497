// Stand-in for the Unity engine's UnityEngine.ContextMenu: state only.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }
}
