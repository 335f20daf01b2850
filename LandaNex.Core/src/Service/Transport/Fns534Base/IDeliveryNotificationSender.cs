/*
 * Sends delivery notifications for a received ExternPackage and transaction, in two variants: one
 * named for Fns and one for Ion. The document and certificate may be null. The caller supplies
 * createJob, which builds a send-delivery-notification job from a document, a Guid and an
 * IJobManager. This lets the caller decide the job type, while whoever invokes the delegate passes
 * in the job manager.
 */
using JetBrains.Annotations;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using System;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base
{
    public interface IDeliveryNotificationSender<TDC>
        where TDC : IFns534DC
    {
        void SendFnsNotification(
            [NotNull] ExternPackage package,
            Guid transactionId,
            [CanBeNull] IDocument document,
            [CanBeNull] Certificate x509Certificate,
            [NotNull] Func<IDocument, Guid, IJobManager, ISendDeliveryNotificationJob<TDC>> createJob);

        void SendIonNotification(
            [NotNull] ExternPackage package,
            Guid transactionId,
            [CanBeNull] IDocument document,
            [CanBeNull] Certificate x509Certificate,
            [NotNull] Func<IDocument, Guid, IJobManager, ISendDeliveryNotificationJob<TDC>> createJob);
    }
}
