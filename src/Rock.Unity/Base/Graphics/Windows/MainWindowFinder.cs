/*
 * Finds a top-level window of a given process by enumerating top-level windows and keeping the
 * first one that has no owner and is visible. FindMainWindow stores the target process id and
 * resets the result in fields that the callback reads and writes. Those fields are shared by every
 * search run on one instance.
 */
using System;
using System.Runtime.InteropServices;

namespace Rock.Unity.Windows
{
    class MainWindowFinder
    {
        IntPtr bestHandle;
        int processId;
        
        public IntPtr FindMainWindow(int processId)
        {
            bestHandle = IntPtr.Zero;
            this.processId = processId;

            var callback = new NativeMethods.EnumThreadWindowsCallback(EnumWindowsCallback);
            NativeMethods.EnumWindows(callback, IntPtr.Zero);
            // Keeps the delegate reachable until EnumWindows returns, so the garbage collector
            // cannot collect it while native code still calls back into it.
            GC.KeepAlive(callback);

            return bestHandle;
        }

        bool IsMainWindow(IntPtr handle)
        {
            return NativeMethods.GetWindow(new HandleRef(this, handle), NativeMethods.GW_OWNER) == IntPtr.Zero
                && NativeMethods.IsWindowVisible(new HandleRef(this, handle));
        }
        
        bool EnumWindowsCallback(IntPtr handle, IntPtr extraParameter)
        {
            int processId;

            NativeMethods.GetWindowThreadProcessId(new HandleRef(this, handle), out processId);

            if (processId == this.processId && IsMainWindow(handle))
            {
                bestHandle = handle;
                // Returning false stops enumeration at the first match. If nothing matches,
                // bestHandle stays IntPtr.Zero.
                return false;
            }

            return true;
        }
    }
}
