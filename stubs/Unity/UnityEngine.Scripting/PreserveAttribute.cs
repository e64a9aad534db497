// Stand-in for the Unity engine's UnityEngine.Scripting.PreserveAttribute: keeps code from being stripped (files import its namespace).
using System;

namespace UnityEngine.Scripting
{
    public sealed class PreserveAttribute : Attribute
    {
    }
}
