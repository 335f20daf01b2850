/*
 * Builds a check-documents creator for one SFR report circulation. Its only part is a report
 * creator that uses a document uploader obtained for the circulation's account, plus the fixed
 * core settings. Both constructor arguments are checked for null. CreateFor rejects a null dc
 * before it requests the uploader.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Sfr
{
    public class SfrReportCheckDocumentsCreatorFactory : ISfrReportCheckDocumentsCreatorFactory
    {
        public SfrReportCheckDocumentsCreatorFactory([NotNull] IDocumentToDriveUploaderFactory documentToDriveUploaderFactory, [NotNull] IKELiteCoreSettings coreSettings)
        {
            this.documentToDriveUploaderFactory = documentToDriveUploaderFactory ?? throw new ArgumentNullException(nameof(documentToDriveUploaderFactory));
            this.coreSettings = coreSettings ?? throw new ArgumentNullException(nameof(coreSettings));
        }

        public ISfrReportCheckDocumentsCreator CreateFor([NotNull] ISfrReportDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            var account = dc.GetAccount();
            var documentToDriveUploader = documentToDriveUploaderFactory.CreateFor(account);
            // No warrant or attachment creators are made here; the report creator is the only
            // input to SfrReportCheckDocumentsCreator.
            var reportCheckDocumentCreator = new SfrReportCheckDocumentCreator(documentToDriveUploader, coreSettings);
            return new SfrReportCheckDocumentsCreator(reportCheckDocumentCreator);
        }

        private readonly IDocumentToDriveUploaderFactory documentToDriveUploaderFactory;
        private readonly IKELiteCoreSettings coreSettings;
    }
}
