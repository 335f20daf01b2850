/*
 * Builds the status images through ImageSizes, which calls the draw method for a size only when
 * that size is first read. Both drawings scale every coordinate by the size they get.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TelnoVik.GARLENOR.ReportsSender.Images
{
    /// <summary>
    /// The status pictures of the program, drawn at run time: a green tick for success and an
    /// orange triangle with an exclamation mark for a warning.
    /// </summary>
    public static class ReportsSenderImagesAccessor
    {
        /// <summary>
        /// The ImageSizes objects are created when the class is first used, but no bitmap is drawn
        /// until Small is read.
        /// </summary>
        [NotNull]
        public static ImageSizes Successful { get; } = new ImageSizes(DrawSuccessful);

        [NotNull]
        public static ImageSizes Warning { get; } = new ImageSizes(DrawWarning);

        private static Image DrawSuccessful(int size)
        {
            var bitmap = new Bitmap(size, size);
            // For size 16 the pen is about 2.7 pixels wide and the tick runs through (2.4, 8.8),
            // (6.4, 12.8) and (13.6, 3.2).
            using(var graphics = CreateGraphics(bitmap))
            using(var pen = new Pen(Color.FromArgb(0, 150, 60), size / 6f) {StartCap = LineCap.Round, EndCap = LineCap.Round, LineJoin = LineJoin.Round})
                graphics.DrawLines(pen, new[] {new PointF(size * 0.15f, size * 0.55f), new PointF(size * 0.4f, size * 0.8f), new PointF(size * 0.85f, size * 0.2f)});
            return bitmap;
        }

        private static Image DrawWarning(int size)
        {
            var bitmap = new Bitmap(size, size);
            using(var graphics = CreateGraphics(bitmap))
            {
                // The lower corners sit at size - 1 so the filled triangle stays inside the
                // bitmap: for 16 it is (8, 0), (15, 15), (0, 15).
                graphics.FillPolygon(Brushes.Orange, new[] {new PointF(size / 2f, 0), new PointF(size - 1, size - 1), new PointF(0, size - 1)});
                using(var pen = new Pen(Color.Black, size / 8f))
                {
                    // For size 16 the stroke runs from y 4.8 to 10.4 and the dot below it from 12
                    // to about 14.1, leaving a gap between them.
                    graphics.DrawLine(pen, size / 2f, size * 0.3f, size / 2f, size * 0.65f);
                    graphics.DrawLine(pen, size / 2f, size * 0.75f, size / 2f, size * 0.88f);
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Anti-aliasing smooths the slanted lines and arcs. The caller owns the returned Graphics
        /// and disposes it, as both drawing methods here and AnimatedImagesAccessor do.
        /// </summary>
        internal static Graphics CreateGraphics(Image image)
        {
            var graphics = Graphics.FromImage(image);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            return graphics;
        }
    }
}
