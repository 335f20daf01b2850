/*
 * Renders a text glyph from a supplied font into square images of the five standard sizes, plus an
 * icon built from the small image. All images are made once in the constructor. Each size gets a
 * bitmap, filled with the background color unless that is Color.Empty. The text is drawn in the
 * image color only when both the font accessor and the text are given; otherwise the images stay
 * blank.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public class FontImageAccessor : IImageAccessor
    {
        public FontImageAccessor([CanBeNull] IFontAccessor fontAccessor, [CanBeNull] string iconText, Color imageColor)
            : this(fontAccessor, iconText, imageColor, Color.Empty)
        {
        }

        public FontImageAccessor([CanBeNull] IFontAccessor fontAccessor, [CanBeNull] string iconText, Color imageColor, Color backgroundColor)
        {
            // Font sizes tuned for each standard size; any other size falls back to its smaller
            // side in GetFontForImage.
            fontSizeForImage = new Dictionary<Size, float>
                {
                    {ImageSizes.SmallSize, 14},
                    {ImageSizes.MiddleSize, 23},
                    {ImageSizes.LargeSize, 28},
                    {ImageSizes.ExtraLargeSize, 42},
                    {ImageSizes.HugeSize, 120}
                };
            Small = GetImage(fontAccessor, iconText, ImageSizes.SmallSize, imageColor, backgroundColor);
            Middle = GetImage(fontAccessor, iconText, ImageSizes.MiddleSize, imageColor, backgroundColor);
            Large = GetImage(fontAccessor, iconText, ImageSizes.LargeSize, imageColor, backgroundColor);
            ExtraLarge = GetImage(fontAccessor, iconText, ImageSizes.ExtraLargeSize, imageColor, backgroundColor);
            Huge = GetImage(fontAccessor, iconText, ImageSizes.HugeSize, imageColor, backgroundColor);

            // The icon is created from a copy of the 16x16 image.
            var bitmap = new Bitmap(Small);
            Icon = Icon.FromHandle(bitmap.GetHicon());
        }

        public Icon Icon { get; private set; }
        public Image Small { get; private set; }
        public Image Middle { get; private set; }
        public Image Large { get; private set; }
        public Image ExtraLarge { get; private set; }
        public Image Huge { get; private set; }

        [NotNull]
        private Bitmap GetImage([CanBeNull] IFontAccessor fontAccessor, [CanBeNull] string iconText, Size imageSize, Color imageColor, Color backgroundColor)
        {
            var emptyBitmap = GetEmptyBitmap(imageSize, backgroundColor);
            if (fontAccessor == null || iconText == null)
                return emptyBitmap;
            var graphics = Graphics.FromImage(emptyBitmap);
            graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            var font = fontAccessor.GetFont(GetFontForImage(imageSize));
            var stringSize = graphics.MeasureString(iconText, font);
            // The text is centered as a square whose side is its larger measured dimension: a
            // 12x18 measurement in a 16x16 image gives maxSize 18 and an offset of -1 on both
            // axes.
            var maxSize = Math.Max(stringSize.Width, stringSize.Height);
            graphics.DrawString(iconText, font, new SolidBrush(imageColor), (imageSize.Width - maxSize) / 2, (imageSize.Height - maxSize) / 2, StringFormat.GenericDefault);
            return emptyBitmap;
        }

        private float GetFontForImage(Size imageSize)
        {
            // Size keys compare by width and height, so only the five standard sizes hit the
            // table; a 20x40 size falls back to 20.
            return fontSizeForImage.ContainsKey(imageSize) ? fontSizeForImage[imageSize] : Math.Min(imageSize.Width, imageSize.Height);
        }

        private Bitmap GetEmptyBitmap(Size imageSize, Color backgroundColor)
        {
            var bitmap = new Bitmap(imageSize.Width, imageSize.Height);
            // Color.Empty means no background, and the new bitmap is left as created.
            if (backgroundColor != Color.Empty)
            {
                var graphics = Graphics.FromImage(bitmap);
                graphics.FillRectangle(new SolidBrush(backgroundColor), 0, 0, imageSize.Width, imageSize.Height);
            }
            return bitmap;
        }

        private readonly Dictionary<Size, float> fontSizeForImage;
    }
}
