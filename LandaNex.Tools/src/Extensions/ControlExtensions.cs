/*
 * WinForms helpers. One adds a child control to a parent, centres it with a minimum margin and
 * anchors it so it grows with the parent. Another drains queued window messages through
 * PeekMessage, and two more switch redrawing off and on with WM_SETREDRAW. BeginControlUpdate and
 * EndControlUpdate must be called in pairs, because only EndControlUpdate turns painting back on.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using TelnoVik.GARLENOR.LandaNex.Tools.WinAPI;
using static TelnoVik.GARLENOR.LandaNex.Tools.WinAPI.Structs;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Extensions
{
    public static class ControlExtensions
    {
        #region Nested type: CenterMethod

        [Flags]
        public enum CenterMethod
        {
            OnWidth  = 0x1,
            OnHeight = 0x2
        }

        #endregion

        /// <summary>
        /// Minimum gap in pixels between the control and the parent's left and top edges; the size
        /// computation mirrors it on the right and bottom.
        /// </summary>
        private const int indent = 10;

        public static void PlaceCenteredOn(this Control control, Control parent, CenterMethod centerMethod)
        {
            parent.Controls.Add(control);

            // Example: a 400x300 parent and a 100x50 control with both flags give left 150 and top
            // 125, and the size lines keep 100x50. Without OnHeight, top starts at 0, is raised to
            // 10, and the height stretches to 280.
            int left = Has(centerMethod, CenterMethod.OnWidth) ? (parent.Width - control.Width) / 2 : 0;
            int top = Has(centerMethod, CenterMethod.OnHeight) ? (parent.Height - control.Height) / 2 : 0;

            if(left < indent)
                left = indent;
            if(top < indent)
                top = indent;

            control.Location = new Point(left, top);

            // The control is resized to leave the same gap on the far sides. With neither flag it
            // fills the parent inside a 10-pixel border, and the four-sided anchor keeps those
            // gaps when the parent resizes.
            int height = parent.Height - top * 2;
            int width = parent.Width - left * 2;

            control.Height = height;
            control.Width = width;
            control.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }

        public static void RemovePendingMessagesPublic(this Control control, int msgMin, int msgMax)
        {
            // Reading Handle on a disposed control would throw, hence the early exit.
            if(control.IsDisposed)
                return;

            var msg = new MSG();
            var handle = control.Handle;

            // PM_REMOVE discards each message it returns, so the loop ends only when no message in
            // msgMin..msgMax is left queued for this window.
            while(Funcs.PeekMessage(ref msg, new HandleRef(control, handle), msgMin, msgMax, Messages.PM_REMOVE))
            {
            }
        }

        public static int GetIndentedWidth(this Control control)
        {
            return control.Width
                   + control.Padding.Left
                   + control.Padding.Right
                   + control.Margin.Left
                   + control.Margin.Right;
        }

        public static void BeginControlUpdate(this Control control)
        {
            // A wParam of 0 turns redrawing off. DefWndProc hands the message to the default
            // window procedure rather than through the control's own WndProc.
            Message msg = Message.Create(control.Handle, Messages.WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
            NativeWindow window = NativeWindow.FromHandle(control.Handle);
            window.DefWndProc(ref msg);
        }

        public static void EndControlUpdate(this Control control)
        {
            Message msg = Message.Create(control.Handle, Messages.WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
            NativeWindow window = NativeWindow.FromHandle(control.Handle);
            window.DefWndProc(ref msg);
            // Nothing was painted while redrawing was off, so the control is invalidated and
            // repainted at once.
            control.Invalidate();
            control.Refresh();
        }

        private static bool Has(CenterMethod centerMethod, CenterMethod centerMethodToCheck)
        {
            // True only when every bit of the checked flag is also set in centerMethod.
            return (centerMethodToCheck & centerMethod) == centerMethodToCheck;
        }
    }
}
