// Stand-in for Unity's uGUI UnityEngine.UI.Navigation: holds how a Selectable takes part in keyboard/gamepad navigation.
using System;

namespace UnityEngine.UI
{
    [Serializable]
    public struct Navigation
    {
        public enum Mode
        {
            None = 0,
            Automatic = 3
        }

        public Mode mode { get; set; }
    }
}
