/*
 * Tells whether the current process owns a top-level window of either of two window classes;
 * Scanner treats such a window as a reason to pause scanning.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace SWIFT.Util
{
    static class OfficeDialogFinder
    {
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern IntPtr FindWindowEx(IntPtr parentHandle, IntPtr childAfter, string className, string windowTitle);

        [DllImport("user32.dll", SetLastError = true)]
        static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        public static bool HasNonModalWindow()
        {
            IntPtr handle = GetChildWindowHandle("NUIDialog");            
            IntPtr handle2 = GetChildWindowHandle("bosa_sdm_msword");
            return  handle != IntPtr.Zero || handle2 != IntPtr.Zero;
        }

        /// <summary>
        /// FindWindowEx with a zero parent walks the top-level windows of the class, each call
        /// resuming after the previous match. The first window owned by this process is returned,
        /// or zero once no more matches remain.
        /// </summary>
        private static IntPtr GetChildWindowHandle(string winClass)
        {
            IntPtr parentHandle = IntPtr.Zero;                 // Found dialog window handle
            IntPtr childAfter = IntPtr.Zero;                   // Start at first child
            uint procId = 0;                                   // Our process id

            // loop through all our processes dialog winows
            parentHandle = FindWindowEx(IntPtr.Zero, childAfter, winClass, null);
            while (parentHandle != IntPtr.Zero)
            {
                GetWindowThreadProcessId(parentHandle, out procId);
                if (procId == (uint)Process.GetCurrentProcess().Id)   // Dialog window is our process, we are done
                    break;
                // A match owned by another process is skipped, so its windows never count.
                parentHandle = FindWindowEx(IntPtr.Zero, parentHandle, winClass, null);
            }
            return parentHandle;
        }
    }
}
