/*
 * Flashes a WinForms form through a P/Invoke of the Win32 FlashWindowEx, filling the sequential
 * FLASHWINFO layout the API reads.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001.Util
{
    /// <summary>
    /// Flashes a window's task bar entry until the window comes to the front.
    /// </summary>
    public static class FlashWindow
    {
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool FlashWindowEx(ref FLASHWINFO pwfi);

        [StructLayout(LayoutKind.Sequential)]
        private struct FLASHWINFO
        {
            public uint cbSize;
            public IntPtr hwnd;
            public uint dwFlags;
            public uint uCount;
            public uint dwTimeout;
        }

        /// <summary>
        /// 3 flashes both the caption and the taskbar button; 12 keeps flashing until the window
        /// comes to the foreground.
        /// </summary>
        private const uint FLASHW_ALL = 3;
        private const uint FLASHW_TIMERNOFG = 12;

        public static bool Start(Form form)
        {
            FLASHWINFO info = new FLASHWINFO();
            info.cbSize = (uint)Marshal.SizeOf(info);
            info.hwnd = form.Handle;
            info.dwFlags = FLASHW_ALL | FLASHW_TIMERNOFG;
            info.uCount = uint.MaxValue;
            // A timeout of 0 uses the system cursor blink rate.
            info.dwTimeout = 0;
            // The result tells whether the caption was active before the call, not whether
            // flashing began.
            return FlashWindowEx(ref info);
        }
    }
}
