/*
 * Picks the documents to take from a received Fns534Ion transaction, choosing by its Type.
 * ExtractFrom checks the type against a fixed series of branches. A request transaction goes to a
 * lazy iterator that yields three slots in a set order. Four receipt types share one branch. Any
 * type not matched gives null rather than an empty sequence.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.DocumentsExtractors
{
	public class Fns534IonDocumentsExtractor : IDocumentsExtractor
	{
		public IEnumerable<LandaNexDocument> ExtractFrom(LandaNexTransaction transaction)
		{
			// The check sits here, outside any iterator, so a null argument throws at the call and
			// not on first enumeration.
			if(transaction == null)
				throw new ArgumentNullException(nameof(transaction));
			if(transaction.Type == TransactionType.Fns534Ion.Request)
				return ExtractFromIonRequestTransaction(transaction);
			if(IsIonReceiptTransaction(transaction))
				return new[] {transaction.GetFirstDocument(DocumentType.Fns534Ion.Receipt)};
			if(transaction.Type == TransactionType.Fns534Ion.AcceptanceResultPositive)
				return new[] {transaction.GetFirstDocument(DocumentType.Fns534Ion.AcceptanceResultPositive)};
			if(transaction.Type == TransactionType.Fns534Ion.AcceptanceResultNegative)
				return new[] {transaction.GetFirstDocument(DocumentType.Fns534Ion.AcceptanceResultNegative)};
			if(transaction.Type == TransactionType.Fns534Ion.Response)
				return transaction.GetDocuments(DocumentType.Fns534Ion.Response);
			// Every type not matched above ends here, so the caller gets null, not an empty
			// sequence.
			return null;
		}

		/// <summary>
		/// Runs lazily, so nothing is read from the transaction until the result is enumerated. It
		/// yields the request, then the warrant, then the date confirmation. The warrant slot holds
		/// whatever GetFirstDocumentOrDefault returns when no warrant is present.
		/// </summary>
		private static IEnumerable<LandaNexDocument> ExtractFromIonRequestTransaction(LandaNexTransaction transaction)
		{
			yield return transaction.GetFirstDocument(DocumentType.Fns534Ion.Request);
			yield return transaction.GetFirstDocumentOrDefault(DocumentType.Fns534Ion.Warrant);
			yield return transaction.GetFirstDocument(DocumentType.Fns534Ion.DateConfirmation);
		}

		/// <summary>
		/// All four receipt transaction types resolve to the same single Receipt document type.
		/// </summary>
		private static bool IsIonReceiptTransaction(LandaNexTransaction transaction)
		{
			return transaction.Type == TransactionType.Fns534Ion.ReceiptRequestCu ||
			       transaction.Type == TransactionType.Fns534Ion.ReceiptDateConfirmationAbonent ||
			       transaction.Type == TransactionType.Fns534Ion.ReceiptAcceptanceResultAbonent ||
			       transaction.Type == TransactionType.Fns534Ion.ReceiptResponseAbonent;
		}
	}
}
