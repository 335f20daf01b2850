using System;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations
{
    /// <summary>
    /// Gives the representation of what is selected, and tells when the selection was rebuilt.
    /// </summary>
    public interface IGUIRepresentationProvider
    {
        [NotNull]
        IDocumentGuiRepresentation GetRepresentation();

        event Action Rebuilded;
    }
}
