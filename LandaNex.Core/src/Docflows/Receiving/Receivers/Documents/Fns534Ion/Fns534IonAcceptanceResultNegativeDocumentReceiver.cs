/*
 * Receives the negative acceptance result in the FNS 534 ION docflow. It hands the injected
 * document receiver and the delivery notification job appender to the base class. This subclass
 * itself supplies only the document type key and a factory that builds an
 * AcceptanceResultNegativeDocument.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Ion
{
	public class Fns534IonAcceptanceResultNegativeDocumentReceiver : Fns534IonAcceptanceResultReceiverBase
	{
		public Fns534IonAcceptanceResultNegativeDocumentReceiver([NotNull] IDocumentReceiver documentReceiver,
			 [NotNull] IFns534SendDeliveryNotificationJobAppender sendDeliveryNotificationJobAppender) : base(documentReceiver, sendDeliveryNotificationJobAppender)
		{
		}

		public override string DocumentType => Docflows.Models.Types.DocumentType.Fns534Ion.AcceptanceResultNegative;

		/// <summary>
		/// The factory captures the ION DC and the transaction's creation date, so each document it
		/// builds is stamped with the time the transaction was created. The content type argument
		/// is not used.
		/// </summary>
		protected override System.Func<IDocumentContent, ContentType, IDocument> GetDocumentCreationFunc(IFnsIonDC fnsIonDc, LandaNexTransaction landaNexTransaction) =>
			(documentContent, contentType) => new AcceptanceResultNegativeDocument(fnsIonDc, documentContent, landaNexTransaction.CreationDate);
	}
}
