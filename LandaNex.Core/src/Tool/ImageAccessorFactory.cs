/*
 * Caches image accessors in one static dictionary for the whole process, so each resource name or
 * font-icon combination is built once and later calls return the same instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public static class ImageAccessorFactory
    {
        [NotNull]
        public static IImageAccessor Get([NotNull]Type type, [NotNull]string imageName)
        {
            // The key is the image name alone, so a later call with the same name but a different
            // type returns the accessor built for the first type.
            if (images.ContainsKey(imageName))
                return images[imageName];
            var imageAccessor = new ImageAccessor(type, imageName);
            images.Add(imageName, imageAccessor);
            return imageAccessor;
        }

        [NotNull]
        public static IImageAccessor Get([CanBeNull] IFontAccessor fontAccessor, string iconText, Color imageColor)
        {
            var fontIconKey = GetFontIconKey(fontAccessor, iconText, imageColor);
            if (images.ContainsKey(fontIconKey))
                return images[fontIconKey];
            var imageAccessor = new FontImageAccessor(fontAccessor, iconText, imageColor);
            images.Add(fontIconKey, imageAccessor);
            return imageAccessor;
        }

        [NotNull]
        private static string GetFontIconKey([CanBeNull] IFontAccessor fontAccessor, [CanBeNull] string iconText, Color imageColor)
        {
            var fontName = fontAccessor == null ? "null" : fontAccessor.FontFamily.Name;
            // For example, font family Arial, text "A" and Color.Red give "Arial-A-Red"; a null
            // font contributes "null" and null text an empty part.
            return fontName + "-" + (iconText ?? string.Empty) + "-" + imageColor.Name;
        }

        private static readonly Dictionary<string, IImageAccessor> images = new Dictionary<string, IImageAccessor>();
    }
}
