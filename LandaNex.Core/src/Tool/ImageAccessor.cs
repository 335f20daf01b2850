/*
 * Loads an icon from an embedded resource beside the given type and derives bitmaps of the five
 * standard sizes from it. On Windows 2000, a resource with "_simple" inserted before the extension
 * is preferred when present.
 */
using System;
using System.Drawing;
using System.IO;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.OS;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public class ImageAccessor : IImageAccessor
    {
        public ImageAccessor([NotNull]Type type, [NotNull]string imageName)
        {
            Icon = CreateBaseIconFromResource(type, imageName);
            // Each Icon(Icon, Size) constructor picks the image in the icon that best fits the
            // requested size before converting it to a bitmap.
            Small = new Icon(Icon, ImageSizes.SmallSize).ToBitmap();
            Middle = new Icon(Icon, ImageSizes.MiddleSize).ToBitmap();
            Large = new Icon(Icon, ImageSizes.LargeSize).ToBitmap();
            ExtraLarge = new Icon(Icon, ImageSizes.ExtraLargeSize).ToBitmap();
            Huge = new Icon(Icon, ImageSizes.HugeSize).ToBitmap();
        }

        public Icon Icon { get; }
        public Image Small { get; }
        public Image Middle { get; }
        public Image Large { get; }
        public Image ExtraLarge { get; }
        public Image Huge { get; }

        private static Icon CreateBaseIconFromResource([NotNull]Type type, [NotNull]string imageName)
        {
            if (OSVersionDetector.Instance.Is(OSVersions.Win2000))
            {
                var imageInfo = new FileInfo(imageName);
                // Replace acts on every occurrence of the extension text, e.g. "send.ico" becomes
                // "send_simple.ico".
                var imageNameSimple = imageName.Replace(imageInfo.Extension, "_simple" + imageInfo.Extension);
                var streamSimple = type.Module.Assembly.GetManifestResourceStream(type, imageNameSimple);
                if (streamSimple != null)
                    return new Icon(streamSimple);
            }
            return new Icon(type, imageName);
        }
    }
}
