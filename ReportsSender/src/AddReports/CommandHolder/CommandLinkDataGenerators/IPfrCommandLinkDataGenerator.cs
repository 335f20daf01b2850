/*
 * Declares the PFR-side builder of a command link for an add-document warning; GenerateFor may
 * return null.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping;
using TelnoVik.GARLENOR.ReportsSender.Gui.CommandListBox;

namespace TelnoVik.GARLENOR.ReportsSender.AddReports.CommandHolder.CommandLinkDataGenerators
{
    public interface IPfrCommandLinkDataGenerator
    {
        [CanBeNull]
        CommandLinkData GenerateFor([NotNull] AddDocumentWarningException warningException);
    }
}
