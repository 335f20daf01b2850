/*
 * Declares the Windows taskbar COM interface ITaskbarList4 so managed code can drive taskbar tabs,
 * progress, overlays and thumbnail toolbars. The runtime binds each method to the native vtable by
 * declaration order. Methods from the earlier taskbar interfaces therefore come first, and no
 * method may be reordered, inserted or removed.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Tools.WinAPI
{
    public static class Interfaces
    {
        /// <summary>
        /// The GUID identifies the native interface; InterfaceIsIUnknown means calls go through the
        /// vtable only, with no IDispatch lookup.
        /// </summary>
        [ComImport,
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
        Guid("c43dc798-95d1-4bea-9030-bb99e2983a1a")]
        public interface ITaskbarList4
        {
            /// <summary>
            /// With PreserveSig and a void return, the native HRESULT is discarded, so a failed
            /// call passes silently; the same holds for every void method marked this way.
            /// </summary>
            [MethodImpl(MethodImplOptions.PreserveSig)]
            void HrInit();

            [MethodImpl(MethodImplOptions.PreserveSig)]
            void AddTab(IntPtr hwnd);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            void DeleteTab(IntPtr hwnd);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            void ActivateTab(IntPtr hwnd);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            void SetActiveAlt(IntPtr hwnd);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            void MarkFullscreenWindow(
                IntPtr hwnd,
                [MarshalAs(UnmanagedType.Bool)] bool fFullscreen);

            /// <summary>
            /// Progress is shown as ullCompleted out of ullTotal; for example, 30 of 120 fills a
            /// quarter of the bar.
            /// </summary>
            [MethodImpl(MethodImplOptions.PreserveSig)]
            void SetProgressValue(
                IntPtr hwnd,
                ulong ullCompleted,
                ulong ullTotal);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            void SetProgressState(
                IntPtr hwnd,
                Enums.TBPFLAG tbpFlags);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            void RegisterTab(
                IntPtr hwndTab,
                IntPtr hwndMDI);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            void UnregisterTab(IntPtr hwndTab);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            void SetTabOrder(
                IntPtr hwndTab,
                IntPtr hwndInsertBefore);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            void SetTabActive(
                IntPtr hwndTab,
                IntPtr hwndInsertBefore,
                uint dwReserved);

            /// <summary>
            /// These two keep PreserveSig but return uint, so the caller receives the raw HRESULT,
            /// where zero means success.
            /// </summary>
            [MethodImpl(MethodImplOptions.PreserveSig)]
            uint ThumbBarAddButtons(
                IntPtr hwnd,
                uint cButtons,
                [MarshalAs(UnmanagedType.LPArray)] Structs.THUMBBUTTON[] pButtons);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            uint ThumbBarUpdateButtons(
                IntPtr hwnd,
                uint cButtons,
                [MarshalAs(UnmanagedType.LPArray)] Structs.THUMBBUTTON[] pButtons);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            void ThumbBarSetImageList(
                IntPtr hwnd,
                IntPtr himl);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            void SetOverlayIcon(
                IntPtr hwnd,
                IntPtr hIcon,
                [MarshalAs(UnmanagedType.LPWStr)] string pszDescription);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            void SetThumbnailTooltip(
                IntPtr hwnd,
                [MarshalAs(UnmanagedType.LPWStr)] string pszTip);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            void SetThumbnailClip(
                IntPtr hwnd,
                IntPtr prcClip);

            /// <summary>
            /// This method lacks PreserveSig, so a failing HRESULT here is raised as an exception
            /// instead of being returned.
            /// </summary>
            void SetTabProperties(
                IntPtr hwndTab,
                Enums.STPFLAG stpFlags);
        }
    }
}
