/*
 * Line-ending styles a conversion can target; Windows is the zero default.
 */
namespace LandaNex.Common.Tools.Tools.Text
{
    public enum EOLFormat
    {
        Windows,
        UNIX,
        Macintosh
    }
}
