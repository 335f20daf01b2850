/*
 * Gives ION requests the stored file name plus an export name built from the request's tax office
 * code, INN/KPP and service id.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations.Ion
{
    [RepresentationFor(typeof(FnsIonRequestDocument))]
    [UsedImplicitly]
    public class FnsIonRequestDocumentGuiRepresentation : FnsIonGuiRepresentation
    {
        public FnsIonRequestDocumentGuiRepresentation([NotNull] IDocument document, [NotNull] IDocumentViewInfoFactory documentViewInfoFactory, [NotNull] IPrintPossibilityDetector printPossibilityDetector) : base(document, documentViewInfoFactory, printPossibilityDetector)
        {
        }

        public override FilenameInfo FilenameInfo
        {
            get
            {
                return new FilenameInfo(document.FileName, GetFilenameForExport());
            }
        }

        /// <summary>
        /// The cast throws for non-request documents. With IfnsCode 7700, INN/KPP A and ServiceId
        /// S, the export name is "Запрос ИОН_7700_A_S".
        /// </summary>
        private string GetFilenameForExport()
        {
            var fnsIonRequestDocument = (FnsIonRequestDocument)document;
            return string.Format("Запрос ИОН_{0}_{1}_{2}", fnsIonRequestDocument.IfnsCode, fnsIonRequestDocument.GetInnKpp(), fnsIonRequestDocument.ServiceId);
        }
    }
}
