/*
 * Configures the generic DocumentsContentsUpdater for FNS-534 reports. It names the document types
 * to update, the report and its attachments, and the warrant type to handle, while the updating
 * itself is done by the base class.
 */
using KE.API;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534
{
    public class Fns534ReportDocumentsContentsUpdater : DocumentsContentsUpdater<IFns534ReportDC>
    {
        public Fns534ReportDocumentsContentsUpdater(
            IFns534ReportManager fnsReportManager,
            IWarrantToDCAssigner warrantToDcAssigner,
            IContentCompressor contentCompressor,
            IFormatsDocumentGetter formatsDocumentGetter)
            : base(fnsReportManager, warrantToDcAssigner, contentCompressor, formatsDocumentGetter)
        {
        }

        /// <summary>
        /// A new array is built on each read, so a caller that changes it affects nothing shared.
        /// </summary>
        public override string[] TargetDocumentTypes
        {
            get { return new[] {"urn:document:fns534-report", "urn:document:fns534-report-attachment"}; }
        }

        public override string TargetWarrantType
        {
            // Matches Fns534ReportCheckResultRetriever.WarrantDocumentType.
            get { return "urn:document:fns534-report-warrant"; }
        }
    }
}
