/*
 * Defines the five square image sizes shared by the image accessors: 16, 24, 32, 48 and 128
 * pixels. FontImageAccessor uses them as keys of its font-size table.
 */
using System.Drawing;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public static class ImageSizes
    {
        public static Size SmallSize => smallSize;
        public static Size MiddleSize => middleSize;
        public static Size LargeSize => largeSize;
        public static Size ExtraLargeSize => extraLargeSize;
        public static Size HugeSize => hugeSize;

        private static readonly Size smallSize = new Size(16, 16);
        private static readonly Size middleSize = new Size(24, 24);
        private static readonly Size largeSize = new Size(32, 32);
        private static readonly Size extraLargeSize = new Size(48, 48);
        private static readonly Size hugeSize = new Size(128, 128);
    }
}
