using System;
using System.Drawing;

namespace TelnoVik.GARLENOR.ReportsSender.Images
{
    /// <summary>
    /// One picture of the program in the sizes it is drawn in; each size is drawn once, on first
    /// use.
    /// </summary>
    public class ImageSizes
    {
        public ImageSizes([NotNull] Func<int, Image> draw)
        {
            small = new Lazy<Image>(() => draw(16));
        }

        /// <summary>
        /// 16 x 16 pixels.
        /// </summary>
        [NotNull]
        public Image Small
        {
            get { return small.Value; }
        }

        private readonly Lazy<Image> small;
    }
}
