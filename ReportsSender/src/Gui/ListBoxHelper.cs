/*
 * Fills a rectangle with a color's RGB parts; the final fill uses alpha 255, so the rectangle ends
 * up opaque whatever the color's own alpha.
 */
using System.Drawing;

namespace TelnoVik.GARLENOR.ReportsSender.Gui
{
    internal static class ListBoxHelper
    {
        public static void FixedDrawBackground(Graphics graphics, Color backColor, Rectangle rectangle)
        {
            graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, backColor.R, backColor.G, backColor.B)), rectangle);
            graphics.FillRectangle(new SolidBrush(Color.FromArgb(255, backColor.R, backColor.G, backColor.B)), rectangle);
        }
    }
}
