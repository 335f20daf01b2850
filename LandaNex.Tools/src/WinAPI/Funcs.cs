/*
 * Platform invoke declarations for window messaging, window state, device contexts, layered
 * windows and DPAPI data protection. Each method calls the native function directly, so a failure
 * shows only in the return value and, where SetLastError is set, in Marshal.GetLastWin32Error.
 */
using System;
using System.Runtime.InteropServices;

using static TelnoVik.GARLENOR.LandaNex.Tools.WinAPI.Enums;
using static TelnoVik.GARLENOR.LandaNex.Tools.WinAPI.Structs;

namespace TelnoVik.GARLENOR.LandaNex.Tools.WinAPI
{
    /// <summary>
    /// The user32 and crypt32 (DPAPI) functions the program calls, declared as the Windows headers declare them.
    /// </summary>
    public static class Funcs
    {
        /// <summary>
        /// Returns false at once when no message waits instead of blocking; wRemoveMsg decides
        /// whether a found message is taken off the queue.
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool PeekMessage(ref MSG lpMsg, HandleRef hWnd, int wMsgFilterMin, int wMsgFilterMax, int wRemoveMsg);

        /// <summary>
        /// The window handle and both message parameters are 32-bit int here; the call returns once
        /// the message is queued, without waiting for it to be handled.
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool PostMessage(int hWnd, int msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool IsIconic(IntPtr hWnd);

        /// <summary>
        /// The result tells whether the window was visible before the call, not whether the call
        /// succeeded.
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// A device context obtained here is given back with ReleaseDC for the same window.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        /// <summary>
        /// On false, Marshal.GetLastWin32Error gives the cause; the structs go by reference and
        /// must keep their native layout.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref PointStruct pptDst, ref SizeStruct psize, IntPtr hdcSrc, ref PointStruct pptSrc, int crKey, ref BlendFunctionStruct pblend, int dwFlags);

        /// <summary>
        /// On success pDataOut points to memory the system allocated, which the caller frees with
        /// LocalFree.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool CryptProtectData(ref DataBlob pDataIn, string szDataDescr, IntPtr pOptionalEntropy, IntPtr pvReserved, IntPtr pPromptStruct, CryptProtectFlags dwFlags, ref DataBlob pDataOut);

        /// <summary>
        /// Passing IntPtr.Zero for ppszDataDescr skips the description output; the flags and
        /// entropy must match those used when the data was protected.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool CryptUnprotectData(ref DataBlob pDataIn, IntPtr ppszDataDescr, IntPtr pOptionalEntropy, IntPtr pvReserved, IntPtr pPromptStruct, CryptProtectFlags dwFlags, ref DataBlob pDataOut);
    }
}
