/*
 * Picks the documents to take from a received FSS report transaction, choosing by its Type. Every
 * branch builds an array at once, so documents are looked up during the call, not on enumeration.
 * A recognised type with nothing to take returns an empty sequence. An unknown type returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.DocumentsExtractors
{
	public class FssDocumentsExtractor : IFssDocumentsExtractor, IDocumentsExtractor
	{
		public IEnumerable<LandaNexDocument> ExtractFrom(LandaNexTransaction transaction)
		{
			if(transaction == null) throw new ArgumentNullException(nameof(transaction));
			if(transaction.Type == TransactionType.FssReport.Report)
				return new[] {transaction.GetFirstDocument(DocumentType.Fss.Report), transaction.GetFirstDocument(DocumentType.Fss.DateConfirmation)};
			// A known type with no documents returns an empty sequence, unlike the null at the end
			// for unmatched types.
			if(transaction.Type == TransactionType.FssReport.AcceptanceResult)
				return Enumerable.Empty<LandaNexDocument>();
			if(transaction.Type == TransactionType.FssReport.Error)
				return new[] {transaction.GetFirstDocument(DocumentType.Fss.Error)};
			// For a negative result, an ErrorReceipt, when found, replaces the Error document, so
			// exactly one document comes back either way.
			if(transaction.Type == TransactionType.FssReport.ProcessingResultNegative)
			{
				var errorReceipt = transaction.GetFirstDocumentOrDefault(DocumentType.Fss.ErrorReceipt);
				return errorReceipt == null ?
					new[] {transaction.GetFirstDocument(DocumentType.Fss.Error)} :
					new[] {errorReceipt};
			}
			// A suppositive result always starts with the Error document. The second slot is the
			// ErrorReceipt when one is found, otherwise the plain Receipt.
			if(transaction.Type == TransactionType.FssReport.ProcessingResultSuppositive)
			{
				var errorReceipt = transaction.GetFirstDocumentOrDefault(DocumentType.Fss.ErrorReceipt);
				return errorReceipt == null ?
					new[] {transaction.GetFirstDocument(DocumentType.Fss.Error), transaction.GetFirstDocument(DocumentType.Fss.Receipt)} :
					new[] {transaction.GetFirstDocument(DocumentType.Fss.Error), errorReceipt};
			}
			if(transaction.Type == TransactionType.FssReport.ProcessingResultPositive)
				return new[] {transaction.GetFirstDocument(DocumentType.Fss.Receipt)};
			return null;
		}
	}
}
