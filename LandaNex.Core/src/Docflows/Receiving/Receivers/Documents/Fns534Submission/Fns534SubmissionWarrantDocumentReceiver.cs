/*
 * Receives a warrant document in the FNS 534 submission docflow by passing the work to the shared
 * IDocumentReceiver with a factory that builds a WarrantDocument.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Submission
{
	public class Fns534SubmissionWarrantDocumentReceiver : IKELiteDocumentReceiver
	{
		public Fns534SubmissionWarrantDocumentReceiver([NotNull] IDocumentReceiver documentReceiver)
		{
			this.documentReceiver = documentReceiver ?? throw new ArgumentNullException(nameof(documentReceiver));
		}

		public IDocument Receive(IAccount account, IDC dc, LandaNexDocflow docflow, LandaNexTransaction transaction, LandaNexDocument landaNexDocument)
		{
			if (account == null)
				throw new ArgumentNullException(nameof(account));
			if (dc == null)
				throw new ArgumentNullException(nameof(dc));
			if (docflow == null)
				throw new ArgumentNullException(nameof(docflow));
			if (transaction == null)
				throw new ArgumentNullException(nameof(transaction));
			if (landaNexDocument == null)
				throw new ArgumentNullException(nameof(landaNexDocument));

			// No cast to a submission DC is made here, so any non-null DC is accepted and passed
			// to the receiver as it is. The factory stamps the warrant with the transaction's
			// creation date and does not use the content type.
			return documentReceiver.Receive(account, dc, landaNexDocument, (content, contentType) => new WarrantDocument(dc, content, transaction.CreationDate), true);
		}

		public string DocumentType => Docflows.Models.Types.DocumentType.Fns534Submission.Warrant;

		private readonly IDocumentReceiver documentReceiver;
	}
}
