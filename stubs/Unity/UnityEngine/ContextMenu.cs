// Stand-in for the Unity engine's UnityEngine.ContextMenu: a marker only; the item name is not kept.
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
