/*
 * Takes the report document itself for an FNS 534 report docflow. It fetches the report content,
 * saves it to the database as a Report, and records its content hash. Next it picks the sending
 * organization from the report's INN/KPP and saves the report's filename. Finally it receives
 * every signature attached to the incoming document and exports the report. Each later step reads
 * the persisted Report returned by the save, so the order matters.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Report
{
    using System;

    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
    using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
    using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
    using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
    using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

    using JetBrains.Annotations;

    public class ReportDocumentReceiver : IKELiteDocumentReceiver
    {
        /// <summary>
        /// All nine collaborators are required. A null one throws ArgumentNullException naming that
        /// parameter.
        /// </summary>
        public ReportDocumentReceiver(
            [NotNull] IDocumentContentReceiver documentContentReceiver,
            [NotNull] IDocumentDatabaseSaver dbSaver,
            [NotNull] IFormatsDocumentGetter formatsDocumentGetter,
            [NotNull] IDocumentContentHashManager documentContentHashManager,
            [NotNull] IFnsAccountSelector accountSelector,
            [NotNull] IFns534ReportManager dcManager,
            [NotNull] IFnsDocumentFilenameManager filenameManager,
            [NotNull] ISignatureReceiver signatureReceiver,
            [NotNull] IDocumentExporter documentExporter)
        {
            this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
            this.dbSaver = dbSaver ?? throw new ArgumentNullException(nameof(dbSaver));
            this.formatsDocumentGetter = formatsDocumentGetter ?? throw new ArgumentNullException(nameof(formatsDocumentGetter));
            this.documentContentHashManager = documentContentHashManager ?? throw new ArgumentNullException(nameof(documentContentHashManager));
            this.accountSelector = accountSelector ?? throw new ArgumentNullException(nameof(accountSelector));
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
            this.filenameManager = filenameManager ?? throw new ArgumentNullException(nameof(filenameManager));
            this.signatureReceiver = signatureReceiver ?? throw new ArgumentNullException(nameof(signatureReceiver));
            this.documentExporter = documentExporter ?? throw new ArgumentNullException(nameof(documentExporter));
        }

        public IDocument Receive(
            IAccount account,
            IDC dc,
            LandaNexDocflow docflow,
            LandaNexTransaction transaction,
            LandaNexDocument landaNexDocument)
        {
            // Arguments are checked in parameter order, so the first null one is reported.
            if (account == null)
            {
                throw new ArgumentNullException(nameof(account));
            }

            if (dc == null)
            {
                throw new ArgumentNullException(nameof(dc));
            }

            if (docflow == null)
            {
                throw new ArgumentNullException(nameof(docflow));
            }

            if (transaction == null)
            {
                throw new ArgumentNullException(nameof(transaction));
            }

            if (landaNexDocument == null)
            {
                throw new ArgumentNullException(nameof(landaNexDocument));
            }

            // Only FNS 534 report docflows are accepted. Any other docflow throws
            // ArgumentException before any content is fetched.
            var fnsDC = dc as IFns534ReportDC
                        ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является ФНС 534",
                            nameof(dc));

            // The raw content is fetched first, and dbSaver then persists it. The Report factory
            // also receives formatsDocumentGetter and the transaction's creation date.
            var reportData = documentContentReceiver.Receive(account, fnsDC, landaNexDocument);
            IReport report = dbSaver.Save(fnsDC, landaNexDocument, reportData, (content, contentType) => new Report(fnsDC, content, transaction.CreationDate, formatsDocumentGetter));
            // The hash is taken from the saved report, so it follows the database save.
            documentContentHashManager.SaveHash(report);

            // The organization is chosen from the INN/KPP carried by the saved report, so this
            // step needs the persisted Report rather than the raw content.
            AssignOrganization(account, fnsDC, docflow, report);
            SaveFilename(report);

            // Each signature on the incoming document is received against the saved report. A
            // document without signatures skips this step.
            landaNexDocument.Signatures.ForEach(signature => signatureReceiver.Receive(account, fnsDC, report, landaNexDocument, signature));
            // The export comes last, once organization, filename and signatures are in place.
            documentExporter.Export(report);

            return report;
        }

        /// <summary>
        /// The FNS 534 report type key that this receiver reports through IKELiteDocumentReceiver.
        /// </summary>
        public string DocumentType => Models.Types.DocumentType.Fns534.Report;

        /// <summary>
        /// Selector parameters are built from the report's INN/KPP. The selector also gets the
        /// docflow's organization id and the current account. Whatever account-and-organization
        /// result it returns is assigned to the docflow by the manager.
        /// </summary>
        private void AssignOrganization(IAccount account, IFns534ReportDC dc, LandaNexDocflow docflow, IReport report)
        {
            var ap = new FnsAccountSelectorParams(report.GetInnKpp());
            var accountAndOrganization = accountSelector.FindSuitableAccount(ap, docflow.OrganizationId, account);
            dcManager.AssignOrganization(dc, accountAndOrganization);
        }

        private void SaveFilename(IReport report)
        {
            filenameManager.SaveFilename(report);
        }

        private readonly IDocumentContentReceiver documentContentReceiver;
        private readonly IDocumentDatabaseSaver dbSaver;
        private readonly IFormatsDocumentGetter formatsDocumentGetter;
        private readonly IDocumentContentHashManager documentContentHashManager;

        /// <summary>
        /// Collaborators for organization assignment, filename storage, signatures and export. They
        /// are used only after the report is saved.
        /// </summary>
        private readonly IFnsAccountSelector accountSelector;
        private readonly IFns534ReportManager dcManager;
        private readonly IFnsDocumentFilenameManager filenameManager;
        private readonly ISignatureReceiver signatureReceiver;
        private readonly IDocumentExporter documentExporter;
    }
}
