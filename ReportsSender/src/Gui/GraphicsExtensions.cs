/*
 * Text drawing helpers. SmartDrawString draws a string in a rectangle, with its first
 * case-insensitive match of a search text in a separate brush. MeasureBiggestChar gives the size
 * of the wider of two wide letters.
 */
using System.Drawing;

namespace TelnoVik.GARLENOR.ReportsSender.Gui
{
    public static class GraphicsExtensions
    {
        /// <summary>
        /// Pixel gap added before the highlighted part and carried over to the text after it.
        /// </summary>
        private const int charSpacing = 1;

        public static void SmartDrawString(this Graphics graphics, string s, Font font, Brush brush, RectangleF layoutRectangle, [CanBeNull] string highlightPart, Brush highlightBrush)
        {
            var indexOfHighlighted = string.IsNullOrEmpty(highlightPart) ? -1 : s.IndexOf(highlightPart, System.StringComparison.OrdinalIgnoreCase);

            var stringFormat = StringFormat.GenericTypographic;
            stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            stringFormat.Trimming = StringTrimming.EllipsisCharacter;

            if(indexOfHighlighted < 0)
            {
                graphics.DrawString(s, font, brush, layoutRectangle, stringFormat);
                return;
            }

            var beforeString = s.Substring(0, indexOfHighlighted);
            // Takes the matched text from s itself, so it is drawn with the casing of s; for s
            // "Report.xls" and "REP" the parts are "", "Rep" and "ort.xls".
            highlightPart = s.Substring(indexOfHighlighted, highlightPart.Length);
            var afterString = s.Substring(indexOfHighlighted + highlightPart.Length);

            float widthOfBefore = graphics.MeasureString(beforeString, font, layoutRectangle.Size, stringFormat).Width;
            // The highlighted part may use only the width left after the prefix.
            float widthOfHighlighted = graphics.MeasureString(highlightPart, font, layoutRectangle.Size - new SizeF(widthOfBefore, 0), stringFormat).Width;

            graphics.DrawString(beforeString, font, brush, new RectangleF(layoutRectangle.X, layoutRectangle.Y, widthOfBefore, layoutRectangle.Height), stringFormat);
            graphics.DrawString(highlightPart, font, highlightBrush, new RectangleF(layoutRectangle.X + widthOfBefore + charSpacing, layoutRectangle.Y, widthOfHighlighted, layoutRectangle.Height), stringFormat);
            graphics.DrawString(afterString, font, brush, new RectangleF(layoutRectangle.X + widthOfBefore + widthOfHighlighted + charSpacing, layoutRectangle.Y, layoutRectangle.Width - widthOfBefore - widthOfHighlighted, layoutRectangle.Height), stringFormat);
        }

        public static SizeF MeasureBiggestChar(this Graphics graphics, [NotNull] Font font)
        {
            // A width of short.MaxValue keeps the single letter from wrapping; when the widths are
            // equal, the W size is returned.
            var charMSize = graphics.MeasureString("M", font, short.MaxValue);
            var charWSize = graphics.MeasureString("W", font, short.MaxValue);
            return charMSize.Width > charWSize.Width ? charMSize : charWSize;
        }
    }
}
