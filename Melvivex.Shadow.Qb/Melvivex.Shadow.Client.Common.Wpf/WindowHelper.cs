using System;
using System.Runtime.InteropServices;

namespace Melvivex.Shadow.Client.Common.Wpf
{
    /// <summary>
    /// Brings top-level windows of any program to the front.
    /// </summary>
    public static class WindowHelper
    {
        /// <summary>
        /// Brings the window with this exact title to the front; false when there is none.
        /// </summary>
        public static bool SetForeground(string windowTitle)
        {
            var handle = FindWindow(null, windowTitle);
            return handle != IntPtr.Zero && SetForegroundWindow(handle);
        }

        /// <summary>
        /// Brings the window with this handle to the front.
        /// </summary>
        public static bool SetForeground(IntPtr handle)
        {
            return handle != IntPtr.Zero && SetForegroundWindow(handle);
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string className, string windowName);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetForegroundWindow(IntPtr handle);
    }
}
