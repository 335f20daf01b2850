/*
 * Base form for windows whose whole look comes from a 32-bit ARGB bitmap with per-pixel
 * transparency. CreateParams marks the window as layered. SetFormBitmap selects the bitmap into a
 * memory device context and hands it to UpdateLayeredWindow together with the window position and
 * an overall opacity. Reading Handle inside SetFormBitmap creates the window if it does not exist
 * yet.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using TelnoVik.GARLENOR.LandaNex.Tools.WinAPI;
using static TelnoVik.GARLENOR.LandaNex.Tools.WinAPI.Structs;

namespace TelnoVik.GARLENOR.ReportsSender.Gui
{
    public class LayeredWindowForm : Form
    {
        protected void CheckBitmapCompatibility(Bitmap bitmap)
        {
            if (bitmap.PixelFormat != PixelFormat.Format32bppArgb)
                throw new FormatException("Недопустимый формат изображения. Требуется 32ppp изображение с альфа-каналом.");
        }

        protected void SetFormBitmap(Bitmap bitmap)
        {
            // Constant opacity 255 adds no extra fading, so only the bitmap's own alpha decides
            // which pixels show through.
            SetFormBitmap(bitmap, 255);
        }

        protected void SetFormBitmap(Bitmap bitmap, byte opacity)
        {
            CheckBitmapCompatibility(bitmap);

            var screenDc = Funcs.GetDC(IntPtr.Zero);
            IntPtr memDc = GDI.CreateCompatibleDC(screenDc);
            var hBitmap = IntPtr.Zero;
            var hOldBitmap = IntPtr.Zero;
            try
            {
                // Converts to a GDI bitmap handle owned by this method; it is deleted in the
                // finally block.
                hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
                hOldBitmap = GDI.SelectObject(memDc, hBitmap);

                var windowSize = new SizeStruct {X = bitmap.Width, Y = bitmap.Height};
                var srcLocation = new PointStruct {X = 0, Y = 0};
                PointStruct dstLocation;
                if (StartPosition == FormStartPosition.CenterScreen)
                {
                    var primaryScreenSize = Screen.PrimaryScreen.Bounds;
                    // Centers on the primary screen: a 400x300 bitmap on 1920x1080 goes to 760,
                    // 390, and a bitmap larger than the screen is pinned to 0.
                    dstLocation = new PointStruct
                        {
                            X = Math.Max((primaryScreenSize.Width - bitmap.Width) / 2, 0),
                            Y = Math.Max((primaryScreenSize.Height - bitmap.Height) / 2, 0)
                        };
                }
                else
                {
                    dstLocation = new PointStruct {X = Left, Y = Top};
                }

                var blend = new BlendFunctionStruct
                    {
                        BlendOp = 0,
                        BlendFlags = 0,
                        SourceConstantAlpha = opacity,
                        AlphaFormat = 1
                    };

                Funcs.UpdateLayeredWindow(Handle, screenDc, ref dstLocation, ref windowSize, memDc, ref srcLocation, 0, ref blend, 2);
            }
            finally
            {
                if (screenDc != IntPtr.Zero)
                    Funcs.ReleaseDC(IntPtr.Zero, screenDc);
                if (hBitmap != IntPtr.Zero)
                {
                    // The old bitmap is selected back before ours is deleted, since GDI does not
                    // delete a bitmap that is still selected into a device context.
                    GDI.SelectObject(memDc, hOldBitmap);
                    GDI.DeleteObject(hBitmap);
                }
                GDI.DeleteDC(memDc);
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                cp.ExStyle |= 0x00080000; // WS_EX_LAYERED
                return cp;
            }
        }
    }
}
