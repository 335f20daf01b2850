/*
 * A persisted DC job for delivery notifications. It names its transaction, says whether to update
 * the last change date, and finds the notification for a parent document id within a non-null DC.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

// ReSharper disable CheckNamespace
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface ISendDeliveryNotificationJob<TDC> : IPersistedDCJob
    where TDC : IDC
    {
        string GetTransactionName();
        bool ShouldUpdateLastChangeDate();
        IDeliveryNotificationDocument FindDeliveryNotification([NotNull] TDC dc, System.Guid parentDocumentId);
    }
}
