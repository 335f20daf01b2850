/*
 * Handles the positive variant of the ION acceptance result. It only names its document type and
 * supplies the factory that builds an AcceptanceResultPositiveDocument.
 * Fns534IonAcceptanceResultReceiverBase does the argument checks, the storage through
 * IDocumentReceiver and the scheduling of the delivery notification job.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Ion
{
    public class Fns534IonAcceptanceResultPositiveDocumentReceiver : Fns534IonAcceptanceResultReceiverBase
    {
        public Fns534IonAcceptanceResultPositiveDocumentReceiver(
            [NotNull] IDocumentReceiver documentReceiver,
            [NotNull] IFns534SendDeliveryNotificationJobAppender sendDeliveryNotificationJobAppender)
            : base(documentReceiver, sendDeliveryNotificationJobAppender)
        {
        }

        public override string DocumentType => Models.Types.DocumentType.Fns534Ion.AcceptanceResultPositive;

        /// <summary>
        /// The returned factory ignores its ContentType argument and dates the document with the
        /// transaction's CreationDate. The IFnsIonDC it captures is the one the base class has
        /// already cast.
        /// </summary>
        protected override Func<IDocumentContent, ContentType, IDocument> GetDocumentCreationFunc(IFnsIonDC fnsIonDc, LandaNexTransaction landaNexTransaction)
            => (content, type) => new AcceptanceResultPositiveDocument(fnsIonDc, content, landaNexTransaction.CreationDate);
    }
}
