/*
 * Provides fonts of one FontFamily at a given size and an optional style.
 */
using System.Drawing;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public interface IFontAccessor
    {
        Font GetFont(float size);
        Font GetFont(float size, FontStyle fontStyle);

        FontFamily FontFamily { get; }
    }
}
