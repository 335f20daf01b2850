/*
 * Builds ExternPackage objects for a submission: one that carries the DC's message and one that
 * carries a delivery notification for a named transaction.
 */
using JetBrains.Annotations;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Sending
{
    public interface IFns534SubmissionExternPackageFactory
    {
        [NotNull]
        ExternPackage CreateMessagePackage([NotNull] IFns534SubmissionDC dc);

        /// <summary>
        /// Needs only the DC id rather than the DC object, together with a non-null transaction
        /// name and notification document.
        /// </summary>
        [NotNull]
        ExternPackage CreateDeliveryNotificationPackage(System.Guid dcId, [NotNull] string transactionName, [NotNull] IDeliveryNotificationDocument deliveryNotificationDocument);
    }
}
