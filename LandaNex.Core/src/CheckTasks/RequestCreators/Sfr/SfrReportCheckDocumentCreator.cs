/*
 * Builds the main check document for an SFR report circulation. The report document is uploaded to
 * Drive under a new Guid with the configured lifetime. The returned DTO carries the report's own
 * id and file name together with the Drive location.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Sfr
{
    /// <summary>
    ///     Создаёт документ для проверки отчёта КПФР
    /// </summary>
    public class SfrReportCheckDocumentCreator : ISfrReportCheckDocumentCreator
    {
        private readonly IDocumentToDriveUploader documentToDriveUploader;
        /// <summary>
        /// The Drive lifetime is read from these settings on every CreateFor call, at upload time.
        /// </summary>
        private readonly IKELiteCoreSettings coreSettings;

        public SfrReportCheckDocumentCreator([NotNull] IDocumentToDriveUploader documentToDriveUploader,
                                             [NotNull] IKELiteCoreSettings coreSettings)
        {
            this.documentToDriveUploader = documentToDriveUploader ?? throw new ArgumentNullException(nameof(documentToDriveUploader));
            this.coreSettings = coreSettings ?? throw new ArgumentNullException(nameof(coreSettings));
        }

        public CheckDocumentDTO CreateFor([NotNull] ISfrReportDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            var document = dc.GetReport();

            var remoteDocument = documentToDriveUploader.UploadContentFor(document, Guid.NewGuid(), coreSettings.DriveContentsTtlSettings.FufLifetimeInDays);

            // The DTO is typed as Main, the same type the warrant main-document creator uses. Its
            // id is the report's own id, not the Guid used for the upload.
            return new CheckDocumentDTO
                   {
                       Id = document.Id,
                       DocumentType = DocumentType.Main,
                       ContentUri = remoteDocument.Location,
                       Filename = document.FileName
                   };
        }
    }
}
