using System.Drawing;

namespace TelnoVik.GARLENOR.ReportsSender.Gui
{
    /// <summary>
    /// Images of a tree or list, looked up by key and added on first use.
    /// </summary>
    public interface IImageCollectionExtended
    {
        int GetImageIndex([NotNull] string key, [NotNull] Image image);
    }
}
