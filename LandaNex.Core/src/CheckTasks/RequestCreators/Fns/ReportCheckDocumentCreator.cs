/*
 * Turns the report of an IFns534ReportDC into a single check document. The report content is
 * uploaded with a fresh Guid and the FufLifetimeInDays lifetime from core settings. The returned
 * location becomes the ContentUri, while the id and file name are taken from the report.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns
{
    public class ReportCheckDocumentCreator : IReportCheckDocumentCreator
    {
        public ReportCheckDocumentCreator(
            [NotNull] IDocumentToDriveUploader documentToDriveUploader,
            [NotNull] IKELiteCoreSettings coreSettings)
        {
            if(documentToDriveUploader == null)
                throw new ArgumentNullException("documentToDriveUploader");
            if(coreSettings == null)
                throw new ArgumentNullException("coreSettings");

            this.documentToDriveUploader = documentToDriveUploader;
            this.coreSettings = coreSettings;
        }

        public CheckDocumentDTO CreateFor(IFns534ReportDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException("dc");

            var report = dc.GetReport();
            // The upload happens before the DTO is built, so an upload error propagates and no
            // document is returned. The lifetime setting is read at call time, not cached in the
            // constructor.
            var documentDescriptor = documentToDriveUploader.UploadContentFor(report, Guid.NewGuid(), coreSettings.DriveContentsTtlSettings.FufLifetimeInDays);

            return new CheckDocumentDTO
                {
                    Id = report.Id,
                    DocumentType = DocumentType.Report,
                    ContentUri = documentDescriptor.Location,
                    Filename = report.FileName
                };
        }

        private readonly IDocumentToDriveUploader documentToDriveUploader;
        private readonly IKELiteCoreSettings coreSettings;
    }
}
