// Stand-in for the Input System package's InputControlPath: walks a '/'-separated control path below a control.
using System;

namespace UnityEngine.InputSystem
{
    public static class InputControlPath
    {
        /// <summary>The control reached from <paramref name="control"/> by the path components from indexInPath on (names ignore case); null if one is missing.</summary>
        public static InputControl TryFindChild(InputControl control, string path, int indexInPath = 0)
        {
            string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            InputControl current = null;
            for (int i = indexInPath; i < parts.Length; i++)
            {
                // Exact names only; the package also matches wildcards and layouts.
                current = control.m_children.Find(child => string.Equals(child.name, parts[i], StringComparison.OrdinalIgnoreCase));
                if (current == null)
                {
                    return null;
                }
                control = current;
            }
            return current;
        }
    }
}
