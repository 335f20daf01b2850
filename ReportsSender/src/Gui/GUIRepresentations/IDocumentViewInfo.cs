using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations
{
    /// <summary>
    /// The text of a document as it is displayed and printed, and the way it is saved to a file.
    /// </summary>
    public interface IDocumentViewInfo
    {
        string GetPrintText();

        string GetDisplayText();

        void Save([NotNull] string filename);

        ContentType ContentType { get; }
    }
}
