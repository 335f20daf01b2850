using TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations;

namespace TelnoVik.GARLENOR.ReportsSender.Print
{
    public interface IDocumentsPrinter
    {
        /// <summary>
        /// Prints the document's print text.
        /// </summary>
        void Print([NotNull] IDocumentGuiRepresentation representation);
    }
}
