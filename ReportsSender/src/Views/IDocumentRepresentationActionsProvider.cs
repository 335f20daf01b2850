using TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations;

namespace TelnoVik.GARLENOR.ReportsSender.Views
{
    /// <summary>
    /// What can be done with the shown document; each action does nothing when the document does
    /// not allow it.
    /// </summary>
    public interface IDocumentRepresentationActionsProvider
    {
        void SaveDocument([CanBeNull] IDocumentGuiRepresentation representation);

        void OpenDocument([CanBeNull] IDocumentGuiRepresentation representation);

        void PrintDocument([CanBeNull] IDocumentGuiRepresentation representation);
    }
}
