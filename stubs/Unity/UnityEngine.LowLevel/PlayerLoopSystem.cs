// Stand-in for the Unity engine's UnityEngine.LowLevel.PlayerLoopSystem: only the members that src/ calls.
using System;

namespace UnityEngine.LowLevel
{
    /// <summary>A node of the player loop: a marker type, its update delegate and its sub-systems.</summary>
    public struct PlayerLoopSystem
    {
        public delegate void UpdateFunction();

        public Type type;
        public PlayerLoopSystem[] subSystemList;
        public UpdateFunction updateDelegate;

        public override string ToString()
        {
            return type != null ? type.Name : "null";
        }
    }
}
