/*
 * Takes the submission transaction from a docflow and stores its date-confirmation document on the
 * circulation. The document receiver chosen for that document type does the storing. The
 * transaction id is handed back through an out parameter.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Sending
{
    public class Fns534SubmissionDateConfirmationDocumentSaver : IFns534SubmissionDateConfirmationDocumentSaver
    {
        public Fns534SubmissionDateConfirmationDocumentSaver([NotNull] IKELiteDocumentReceiverSelector documentReceiverSelector)
        {
            this.documentReceiverSelector = documentReceiverSelector ?? throw new ArgumentNullException("documentReceiverSelector");
        }

        /// <summary>
        /// Uses the first transaction of the submission type. It throws ApplicationException when
        /// that transaction or its date-confirmation document is missing.
        /// </summary>
        public IDocument Save([NotNull] IAccount account, [NotNull] IFns534SubmissionDC dc, [NotNull] LandaNexDocflow landaNexDocflow, out Guid dateConfirmationTransactionId)
        {
            if (account == null)
                throw new ArgumentNullException("account");
            if (dc == null)
                throw new ArgumentNullException("dc");
            if (landaNexDocflow == null)
                throw new ArgumentNullException("landaNexDocflow");

            var dateConfirmationTransaction = landaNexDocflow.Transactions.FirstOrDefault(tr => tr.Type == TransactionType) ?? throw MissingDateConfirmationException;
            // The id is assigned as soon as the transaction is found. If the document lookup below
            // then throws, the caller still gets no result.
            dateConfirmationTransactionId = dateConfirmationTransaction.Id;
            var dateConfirmation = dateConfirmationTransaction.GetFirstDocumentOrDefault(DocumentType) ?? throw MissingDateConfirmationException;
            return documentReceiverSelector.SelectFor(DocumentType).Receive(account, dc, landaNexDocflow, dateConfirmationTransaction, dateConfirmation);
        }

        /// <summary>
        /// The getter builds a new exception on every read, so each throw carries its own stack
        /// trace.
        /// </summary>
        private static ApplicationException MissingDateConfirmationException
        {
            get { return new ApplicationException("В случае успешного приема отчета сервер должен выдать подтверждение даты отправки."); }
        }

        /// <summary>
        /// The names are written out in full because these properties share their names with the
        /// types they read from, and those property names would otherwise hide the types inside
        /// this class.
        /// </summary>
        private string TransactionType { get { return TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.TransactionType.Fns534Submission.Submission; } }
        private string DocumentType { get { return TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.DocumentType.Fns534Submission.DateConfirmation; } }

        private readonly IKELiteDocumentReceiverSelector documentReceiverSelector;
    }
}
