/*
 * Receives a new report docflow from a package. It creates the docflow from the report document
 * and links it to a suitable account and organization. It then takes in the report attachments,
 * the date confirmation and, if present, a warrant. The report must come first because every later
 * step stores its documents against the docflow it creates. The report file name is recorded
 * through both the filename manager and the report manager.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534
{
    using System.Linq;

    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;

    using KE.API.TransportObjects.TransportPackage;

    /// <summary>
    /// Приемник транзакции на получение отчета
    /// урн транзакции "urn:transaction:report534-report"
    /// </summary>
    public class Fns534ReportPackageReceiver : Fns534PackageReceiver
    {
        private readonly IFnsDocumentFilenameManager filenameManager;
        /// <summary>
        /// The constructor stores all dependencies without null checks; the attributes only mark
        /// which ones are expected to be set.
        /// </summary>
        [NotNull]
        private readonly IFnsAccountSelector accountSelector;
        private readonly IDateConfirmationReceiver<IFns534ReportDC> dateConfirmationReceiver;

        public Fns534ReportPackageReceiver(
            [NotNull] IDCManager dcManager, 
            [NotNull] IFns534ReportManager fns534ReportManager, 
            [NotNull] IFnsDocumentFilenameManager filenameManager,
            [NotNull] IFnsAccountSelector accountSelector,
            [NotNull] IFns534DocumentReceiver documentReceiver,
            IDateConfirmationReceiver<IFns534ReportDC> dateConfirmationReceiver) 
            : base(dcManager, fns534ReportManager, documentReceiver)
        {
            this.filenameManager = filenameManager;
            this.accountSelector = accountSelector;
            this.dateConfirmationReceiver = dateConfirmationReceiver;
        }

        public override string[] TransactionNames => new[] { "urn:transaction:report534-report" };

        protected override IFns534ReportDC ReceiveTransaction(ExternPackage package, PackageInfo packageInfo, IFns534ReportDC dc, IAccount account)
        {
            // When the docflow already exists the package is not processed again, and the existing
            // docflow is returned unchanged.
            if (dc != null)
            {
                return dc;
            }
            dc = ReceiveReport(packageInfo, package, account);
            ReceiveAttachments(package, packageInfo, dc, account);
            // The date confirmation and the warrant use the same account certificate as the report
            // and attachments.
            var dcCertificate = account.Certificate;
            dateConfirmationReceiver.ReceiveDateConfirmation(package, packageInfo.PackageId, packageInfo.PackageDateTime, dc, dcCertificate);
            
            // Unlike the report, the warrant is optional, which is why ReceiveDocumentIfExists is
            // used for it.
            documentReceiver.ReceiveDocumentIfExists<WarrantDocument>(dc, package, "urn:document:report534-warrant",
                                                                          (documentContent, contentType) =>
                                                                          new WarrantDocument(dc, documentContent, packageInfo.PackageDateTime),
                                                                          dcCertificate);
            
            return dc;
        }

        private void ReceiveAttachments(ExternPackage package, PackageInfo packageInfo, IFns534ReportDC dc, IAccount account)
        {
            // Each document of the attachment type is received in turn; a package without
            // attachments leaves this loop empty.
            var attachments = from externDocument in package.GetDocuments()
                              where externDocument.Type == "urn:document:report534-report-attachment"
                              select externDocument;
            foreach (var externDocument in attachments)
            {
                var filename = externDocument.Filename;
                // The attachment kind comes from the file name alone and is stored on the new
                // attachment document.
                var attachmentType = ReportAttachmentTypeDescriptor.GetReportAttachmentType(filename);
                documentReceiver.ReceiveDocument<ReportAttachmentDocument>(dc, package, externDocument,
                                                                           (documentContent, contentType) =>
                                                                           new ReportAttachmentDocument(dc, documentContent, filename, packageInfo.PackageDateTime, attachmentType),
                                                                           account.Certificate);
            }
        }

        [NotNull]
        private IFns534ReportDC ReceiveReport([NotNull] PackageInfo packageInfo, [NotNull] ExternPackage package, IAccount account)
        {
            // Gets a proxy for the report document; the docflow is built around this proxy.
            var reportProxy = documentReceiver.ReceiveDocumentProxy(package, "urn:document:report534-report", account.Certificate);

            var reportDC = CreateReportDC(packageInfo, package, reportProxy, account);
            var document = reportDC.GetReport();
            // The file name is saved only if the filename manager does not already hold it, so a
            // repeated name is not stored twice.
            if (!filenameManager.Contains(document.FileName))
            {
                filenameManager.SaveFilename(document);
            }
            // Signatures from the package are imported onto the report document once the docflow
            // exists.
            documentReceiver.ImportSignatures(package, document);
            return reportDC;
        }

        [NotNull]
        private IFns534ReportDC CreateReportDC([NotNull] PackageInfo packageInfo, [NotNull] ExternPackage package, [NotNull] IDocumentProxy reportProxy, IAccount account)
        {
            // The docflow takes its id from the package and its date from the package info.
            var fns534ReportDC = Fns534ReportManager.Create(package.DcId, reportProxy, packageInfo.PackageDateTime);

            var report = fns534ReportDC.GetReport();

            // The value from GetInnKpp selects the account, and the package's organization id and
            // the receiving account are passed as further criteria.
            var selectorParams = new FnsAccountSelectorParams(report.GetInnKpp());

            var accountAndOrganization = accountSelector.GetSuitableAccount(selectorParams, packageInfo.GetOrganizationId(), account);

            // The chosen account and organization are attached to the docflow before the report
            // manager saves its file name.
            Fns534ReportManager.AssignOrganization(fns534ReportDC, accountAndOrganization);

            Fns534ReportManager.SaveFileName(report);

            return fns534ReportDC;
        }
        

    }
}
