using System;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Tools.WinAPI
{
    /// <summary>
    /// The gdi32 functions the program calls, declared as the Windows headers declare them.
    /// </summary>
    public static class GDI
    {
        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr h);

        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeleteObject(IntPtr ho);

        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeleteDC(IntPtr hdc);
    }
}
