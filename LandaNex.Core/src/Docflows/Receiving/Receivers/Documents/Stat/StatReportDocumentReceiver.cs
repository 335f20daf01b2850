/*
 * Receives the statistics report itself in three ordered steps. First the content is fetched and
 * saved to the database as a StatReportDocument. Next the circulation is assigned an account and
 * organization chosen using the docflow's organization id. Last, each signature on the incoming
 * document is passed to the signature receiver together with the saved report. Unlike the protocol
 * and notification receivers, it works directly with the content receiver and the database saver
 * and queues no printing task or notification job.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Stat
{
    /// <summary>
    /// КЕ получает отчет от ТЗ
    /// </summary>
    public class StatReportDocumentReceiver : IKELiteDocumentReceiver
    {
        /// <summary>
        /// Each dependency is checked here. The tolerant parser is not called by this class; it is
        /// passed into every StatReportDocument created in SaveReport.
        /// </summary>
        public StatReportDocumentReceiver(
            [NotNull] IDocumentContentReceiver documentContentReceiver,
            [NotNull] IDocumentDatabaseSaver dbSaver,
            [NotNull] ITolerantStatReportDocumentParser tolerantParser,
            [NotNull] IStatReportDCManager dcManager,
            [NotNull] ISignatureReceiver signatureReceiver)
        {
            this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
            this.dbSaver = dbSaver ?? throw new ArgumentNullException(nameof(dbSaver));
            this.tolerantParser = tolerantParser ?? throw new ArgumentNullException(nameof(tolerantParser));
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
            this.signatureReceiver = signatureReceiver ?? throw new ArgumentNullException(nameof(signatureReceiver));
        }

        public IDocument Receive(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction, LandaNexDocument landaNexDocument)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            if(docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            if(transaction == null)
                throw new ArgumentNullException(nameof(transaction));
            if(landaNexDocument == null)
                throw new ArgumentNullException(nameof(landaNexDocument));
            // A circulation of any other kind is rejected with an ArgumentException before content
            // is fetched or saved.
            var statDC = dc as IStatReportDC ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является документооборотом Росстат", nameof(dc));
            // Saving comes first, because the signatures below are received against the saved
            // report.
            var report = SaveReport(account, transaction, landaNexDocument, statDC);
            // Apart from the null check, this is the only place where docflow is read, and only
            // for its OrganizationId.
            AssignOrganization(account, statDC, docflow);
            // Each signature is received on its own, with the account, circulation, saved report
            // and original document. If the document has no signatures, nothing is called.
            landaNexDocument.Signatures.ForEach(signature => signatureReceiver.Receive(account, statDC, report, landaNexDocument, signature));
            return report;
        }

        public string DocumentType => Models.Types.DocumentType.Stat.Report;

        /// <summary>
        /// Fetches the content first, then saves it. The factory given to dbSaver builds a
        /// StatReportDocument with the transaction's creation date and the tolerant parser.
        /// </summary>
        private IStatReportDocument SaveReport(IAccount account, LandaNexTransaction transaction, LandaNexDocument landaNexDocument, IStatReportDC statDC)
        {
            var documentContent = documentContentReceiver.Receive(account, statDC, landaNexDocument);
            var report = dbSaver.Save(statDC, landaNexDocument, documentContent, (content, contentType) => new StatReportDocument(statDC, content, transaction.CreationDate, tolerantParser));
            return report;
        }

        /// <summary>
        /// The manager picks a suitable account and organization from the circulation, the
        /// docflow's organization id and the receiving account. It then assigns that pick to the
        /// circulation, so the lookup must come before the assignment.
        /// </summary>
        private void AssignOrganization(IAccount account, IStatReportDC dc, LandaNexDocflow docflow)
        {
            var accountAndOrganization = dcManager.GetSuitableAccount(dc, docflow.OrganizationId, account);
            dcManager.AssignOrganization(dc, accountAndOrganization);
        }

        private readonly IDocumentContentReceiver documentContentReceiver;
        private readonly IDocumentDatabaseSaver dbSaver;
        private readonly ITolerantStatReportDocumentParser tolerantParser;
        private readonly IStatReportDCManager dcManager;
        private readonly ISignatureReceiver signatureReceiver;
    }
}
