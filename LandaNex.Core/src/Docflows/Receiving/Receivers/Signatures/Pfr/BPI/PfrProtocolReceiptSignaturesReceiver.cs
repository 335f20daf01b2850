/*
 * For a PFR BPI protocol-receipt transaction, attaches the signatures in the transaction to the
 * protocol and protocol-appendix documents already held by a PFR report circulation. Receive
 * checks its arguments and requires the circulation to be an IPFRReportDC. It then runs
 * ImportSignaturesSafely for each stored protocol and each stored appendix. That method pairs the
 * stored document with the transaction document of the same Id and forwards every signature of
 * that transaction document to the ISignatureReceiver. Stored documents with no counterpart in the
 * transaction are skipped.
 */
using System;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Signatures.Pfr.BPI
{
    public class PfrProtocolReceiptSignaturesReceiver : IKELiteSignatureReceiver
    {
        #region Constructors

        public PfrProtocolReceiptSignaturesReceiver([NotNull] ISignatureReceiver signatureReceiver)
        {
            this.signatureReceiver = signatureReceiver ?? throw new ArgumentNullException("signatureReceiver");
        }

        #endregion

        #region IKELiteSignatureReceiver Members

        public void Receive(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction)
        {
            if(account == null)
                throw new ArgumentNullException("account");
            if(dc == null)
                throw new ArgumentNullException("dc");
            if(docflow == null)
                throw new ArgumentNullException("docflow");
            if(transaction == null)
                throw new ArgumentNullException("transaction");

            // A circulation of any other kind raises ArgumentException for the dc parameter, with
            // its type and Id in the message, before any signature is imported.
            var pfrDC = dc as IPFRReportDC ?? throw new ArgumentException(string.Format("ДО '{0}' с идентификатором '{1}' не является ПФР", dc.DCType, dc.Id), "dc");
            // Protocols are processed before appendixes. Both lists come from the circulation, not
            // from the transaction.
            pfrDC.GetProtocols().ForEach(protocolDocument => ImportSignaturesSafely(account, pfrDC, protocolDocument, transaction));
            pfrDC.GetProtocolAppendixes().ForEach(appendixDocument => ImportSignaturesSafely(account, pfrDC, appendixDocument, transaction));
        }

        public string TransactionType
        {
            get { return Models.Types.TransactionType.PfrReport.BPI.ProtocolReceipt; }
        }

        #endregion

        #region Service methods

        /// <summary>
        /// "Safely" only means a stored document without a matching transaction document is skipped
        /// instead of failing. Exceptions from the signature receiver still propagate.
        /// </summary>
        protected void ImportSignaturesSafely(IAccount account, IPFRReportDC pfrDC, IDocument document, LandaNexTransaction transaction)
        {
            // Documents are matched by Id alone. If the transaction held two documents with the
            // same Id, only the first would be used.
            var landaNexDocument = transaction.Documents.FirstOrDefault(x => x.Id == document.Id);

            if(landaNexDocument == null)
                return;

            landaNexDocument.Signatures.ForEach(
                signature => signatureReceiver.Receive(account, pfrDC, document, landaNexDocument, signature));
        }

        #endregion

        private readonly ISignatureReceiver signatureReceiver;
    }
}
