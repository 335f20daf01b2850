/*
 * Picks the documents to take from a received Fns534Submission transaction, choosing by its Type.
 * A submission goes through a lazy iterator that yields a variable number of items. Acceptance
 * results and three receipt types each yield one document. Any other type gives null.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.DocumentsExtractors
{
	public class Fns534SubmissionDocumentsExtractor : IDocumentsExtractor
	{
		public IEnumerable<LandaNexDocument> ExtractFrom(LandaNexTransaction transaction)
		{
			// Thrown here rather than inside the iterator, so a null argument fails at the call.
			if(transaction == null)
				throw new ArgumentNullException(nameof(transaction));
			if(transaction.Type == TransactionType.Fns534Submission.Submission)
				return ExtractFromSubmissionTransaction(transaction);
			if(transaction.Type == TransactionType.Fns534Submission.AcceptanceResultPositive)
				return new[] {transaction.GetFirstDocument(DocumentType.Fns534Submission.AcceptanceResultPositive)};
			if(transaction.Type == TransactionType.Fns534Submission.AcceptanceResultNegative)
				return new[] {transaction.GetFirstDocument(DocumentType.Fns534Submission.AcceptanceResultNegative)};
			if(IsReceiptTransaction(transaction))
				return new[] {transaction.GetFirstDocument(DocumentType.Fns534Submission.Receipt)};
			// Types not matched above yield null instead of an empty sequence.
			return null;
		}

		/// <summary>
		/// Lazy iterator that yields the message first, then every Attachment in the order
		/// GetDocuments gives them. After those come the warrant slot from
		/// GetFirstDocumentOrDefault and the date confirmation last. For example, two attachments
		/// give five items.
		/// </summary>
		private IEnumerable<LandaNexDocument> ExtractFromSubmissionTransaction(LandaNexTransaction transaction)
		{
			yield return transaction.GetFirstDocument(DocumentType.Fns534Submission.Message);
			foreach(var attachment in transaction.GetDocuments(DocumentType.Fns534Submission.Attachment))
				yield return attachment;
			yield return transaction.GetFirstDocumentOrDefault(DocumentType.Fns534Submission.Warrant);
			yield return transaction.GetFirstDocument(DocumentType.Fns534Submission.DateConfirmation);
		}

		/// <summary>
		/// Three receipt transaction types map to the one Receipt document type.
		/// </summary>
		private bool IsReceiptTransaction(LandaNexTransaction transaction)
		{
			return transaction.Type == TransactionType.Fns534Submission.ReceiptSubmissionCu ||
			       transaction.Type == TransactionType.Fns534Submission.ReceiptDateConfirmationAbonent ||
			       transaction.Type == TransactionType.Fns534Submission.ReceiptAcceptanceResultAbonent;
		}
	}
}
