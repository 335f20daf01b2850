/*
 * Adds FNS letter fields (sender, recipient, their titles and the letter status) to the shared
 * letter view, building them from a FnsLetterTable row or from a loaded ILetterDC.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Letter
{
	internal class FnsLetterDCViewDescriptor : LetterDCViewDescriptor, IFnsLetterDCViewDescriptor
	{
		public FnsLetterDCViewDescriptor(IRowValuesRetriever retriever, FnsLetterTable table)
			: base(retriever, table)
		{
			Sender = retriever.Get<string>(table.Sender);
			SenderTitle = retriever.Get<string>(table.SenderTitle);
			Recipient = retriever.Get<string>(table.Recipient);
			RecipientTitle = retriever.Get<string>(table.RecipientTitle);
			Status = (LetterDCStatus)retriever.Get<ushort>(table.Status);
			// The row path derives the UI status from the stored letter status, whereas the object
			// path takes the circulation's own UIStatus.
			DCUIStatus = LetterDCStatusConverter.GetDCStatus(Status);
		}

		public FnsLetterDCViewDescriptor([NotNull] ILetterDC dc)
			: base(dc)
		{
			// A missing sender or recipient leaves both its contact id and its title null.
			Sender = dc.Sender != null ? dc.Sender.ContactId : null;
			SenderTitle = dc.Sender != null ? dc.Sender.Title : null;
			Recipient = dc.Recipient != null ? dc.Recipient.ContactId : null;
			RecipientTitle = dc.Recipient != null ? dc.Recipient.Title : null;
			Status = dc.LetterStatus;
			DCUIStatus = dc.UIStatus;
		}

		public string Sender { get; private set; }
		public string SenderTitle { get; private set; }
		public string Recipient { get; private set; }
		public string RecipientTitle { get; private set; }

		public LetterDCStatus Status { get; private set; }

		/// <summary>
		/// Only letters whose status is Incoming can be replied to.
		/// </summary>
		public override bool CanReply
		{
			get { return Status == LetterDCStatus.Incoming; }
		}
	}
}
