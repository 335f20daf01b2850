using System;
using System.Drawing;

namespace TelnoVik.GARLENOR.ReportsSender.Images.animated
{
    /// <summary>
    /// The "work in progress" picture: a green ring with a gap, drawn at run time.
    /// </summary>
    public static class AnimatedImagesAccessor
    {
        [NotNull]
        public static Image GreenLoading
        {
            get { return greenLoading.Value; }
        }

        private static Image DrawGreenLoading()
        {
            const int size = 16;
            var bitmap = new Bitmap(size, size);
            using(var graphics = ReportsSenderImagesAccessor.CreateGraphics(bitmap))
            using(var pen = new Pen(Color.FromArgb(0, 150, 60), 2.5f))
                graphics.DrawArc(pen, 2, 2, size - 5, size - 5, 0, 290);
            return bitmap;
        }

        private static readonly Lazy<Image> greenLoading = new Lazy<Image>(DrawGreenLoading);
    }
}
