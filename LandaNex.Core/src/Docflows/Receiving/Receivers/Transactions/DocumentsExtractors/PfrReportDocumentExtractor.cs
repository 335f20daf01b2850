/*
 * Picks the documents to take from a received PFR report transaction, choosing by its Type. A
 * transaction may carry documents of the EDOK kind or the BPI kind. For the report,
 * acknowledgement and positive-protocol types, the lazy helpers use Contains to decide which kind
 * to read. The other branches return arrays built at once. The BPI protocol receipt type gives an
 * empty array, while any unmatched type gives null.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.DocumentsExtractors
{
	public class PfrReportDocumentExtractor : IDocumentsExtractor
	{
		public IEnumerable<LandaNexDocument> ExtractFrom(LandaNexTransaction transaction)
		{
			if(transaction.Type == TransactionType.PfrReport.Report)
				return GetMainTransactionDocuments(transaction);
			if(transaction.Type == TransactionType.PfrReport.ReportAcknowledgement)
				return GetReportAcknowledgement(transaction);
			if(transaction.Type == TransactionType.PfrReport.BPI.SendError)
				return new[] {transaction.GetFirstDocument(DocumentType.PfrReport.BPI.DcLastError)};
			if(transaction.Type == TransactionType.PfrReport.EDOK.DeclineNotice)
				return new[] {transaction.GetFirstDocument(DocumentType.PfrReport.EDOK.DeclineNotice)};
			if(transaction.Type == TransactionType.PfrReport.ProtocolPositive)
				return ExtractFromProtocolPositiveTransaction(transaction);
			// On a BPI negative protocol the appendix comes from GetFirstDocumentOrDefault. The
			// EDOK suppositive branch below fetches it with GetFirstDocument instead.
			if(transaction.Type == TransactionType.PfrReport.BPI.ProtocolNegative)
				return new[]
				{
					transaction.GetFirstDocument(DocumentType.PfrReport.BPI.Protocol),
					transaction.GetFirstDocumentOrDefault(DocumentType.PfrReport.ProtocolAppendix)
				};
			if(transaction.Type == TransactionType.PfrReport.EDOK.ProtocolSuppositive)
				return new[]
				{
					transaction.GetFirstDocument(DocumentType.PfrReport.EDOK.ProtocolRefinementNotice),
					transaction.GetFirstDocument(DocumentType.PfrReport.ProtocolAppendix)
				};
			if(transaction.Type == TransactionType.PfrReport.EDOK.ProtocolProviderReceipt)
				return new[] {transaction.GetFirstDocument(DocumentType.PfrReport.EDOK.ProtocolRefinementNoticeReceipt)};
			// A recognised type with nothing to take returns an empty array, not the null used for
			// unmatched types.
			if(transaction.Type == TransactionType.PfrReport.BPI.ProtocolReceipt)
				return Array.Empty<LandaNexDocument>();
			return null;
		}

		/// <summary>
		/// When the EDOK report is present, only it is yielded, and the BPI description and bunches
		/// are never looked up. Otherwise the description comes first, then every Bunch. For
		/// example, three bunches give four items.
		/// </summary>
		private IEnumerable<LandaNexDocument> GetMainTransactionDocuments(LandaNexTransaction transaction)
		{
			if(transaction.Contains(DocumentType.PfrReport.EDOK.Report))
				yield return transaction.GetFirstDocument(DocumentType.PfrReport.EDOK.Report);
			else
			{
				yield return transaction.GetFirstDocument(DocumentType.PfrReport.BPI.ReportDescription);
				foreach(var bunch in transaction.GetDocuments(DocumentType.PfrReport.BPI.Bunch))
					yield return bunch;
			}
		}

		/// <summary>
		/// Prefers the EDOK acknowledgement and falls back to the BPI one, so exactly one item is
		/// yielded.
		/// </summary>
		private IEnumerable<LandaNexDocument> GetReportAcknowledgement(LandaNexTransaction transaction)
		{
			if(transaction.Contains(DocumentType.PfrReport.EDOK.ReportAcknowledgement))
				yield return transaction.GetFirstDocument(DocumentType.PfrReport.EDOK.ReportAcknowledgement);
			else
				yield return transaction.GetFirstDocument(DocumentType.PfrReport.BPI.ReportAcknowledgement);
		}

		/// <summary>
		/// Takes the BPI protocol when present, else the EDOK protocol check. The appendix slot is
		/// yielded in both cases, so the sequence always has two items, the second being whatever
		/// GetFirstDocumentOrDefault returns.
		/// </summary>
		private IEnumerable<LandaNexDocument> ExtractFromProtocolPositiveTransaction(LandaNexTransaction transaction)
		{
			if(transaction.Contains(DocumentType.PfrReport.BPI.Protocol))
				yield return transaction.GetFirstDocument(DocumentType.PfrReport.BPI.Protocol);
			else
				yield return transaction.GetFirstDocument(DocumentType.PfrReport.EDOK.ProtocolCheck);
			yield return transaction.GetFirstDocumentOrDefault(DocumentType.PfrReport.ProtocolAppendix);
		}
	}
}
