/*
 * Declares the user32 calls used to walk top-level windows and to read a window's owner,
 * visibility and owning process.
 */
using System;
using System.Runtime.InteropServices;

namespace Rock.Unity.Windows
{
    static class NativeMethods
    {
        /// <summary>
        /// Passed as uCmd to GetWindow to get the owner window.
        /// </summary>
        public const int GW_OWNER = 4;

        /// <summary>
        /// Return true to keep the enumeration going.
        /// </summary>
        public delegate bool EnumThreadWindowsCallback(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool EnumWindows(EnumThreadWindowsCallback callback, IntPtr extraData);

        [DllImport("user32.dll")]
        public static extern IntPtr GetWindow(HandleRef hWnd, int uCmd);

        [DllImport("user32.dll")]
        public static extern bool IsWindowVisible(HandleRef hWnd);

        [DllImport("user32.dll")]
        public static extern int GetWindowThreadProcessId(HandleRef handle, out int processId);
    }
}
