using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.ReportsSender.Views.AlternativeViewInfo;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations
{
    /// <summary>
    /// How one node of a docflow tree is shown, opened, saved and printed.
    /// </summary>
    public interface IDocumentGuiRepresentation
    {
        [CanBeNull]
        IDocumentViewInfo GetDocumentViewInfo();

        /// <summary>
        /// A notice shown instead of the content, or null when the content itself is shown.
        /// </summary>
        [CanBeNull]
        IAlternativeViewInfo GetAlternativeViewInfo();

        DCType DCType { get; }

        bool CanDisplay { get; }

        bool CanOpen { get; }

        bool CanSave { get; }

        bool CanPrint { get; }

        [CanBeNull]
        SaveFileDialogInfo SaveFileDialogInfo { get; }

        [NotNull]
        IList<ISignature> Signatures { get; }

        [CanBeNull]
        FilenameInfo FilenameInfo { get; }
    }
}
