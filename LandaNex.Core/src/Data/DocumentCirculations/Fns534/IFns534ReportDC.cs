/*
 * Interfaces for Fns534 circulations, spread over two namespaces. IFns534DC, in Fns534Base, holds
 * the warrant, date confirmation, error message and delivery notifications. IFns534ReportDC adds
 * four acceptance and processing result documents to it. Small helper contracts parse date
 * confirmations, build warrant cache items, look up documents by type, and read file ids and
 * warrant details.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534
{
    /// <summary>
    /// Joins the report view of IFnsReportDC with the Fns534 document set. Each of the four result
    /// documents may be null, so callers must check before using it.
    /// </summary>
    public interface IFns534ReportDC : IFnsReportDC, IFns534DC
    {
        [CanBeNull]
        AcceptanceResultPositiveDocument AcceptanceResultPositive { get; }

        [CanBeNull]
        AcceptanceResultNegativeDocument AcceptanceResultNegative { get; }

        [CanBeNull]
        ProcessingResultPositiveDocument ProcessingResultPositive { get; }

        [CanBeNull]
        ProcessingResultNegativeDocument ProcessingResultNegative { get; }
    }

    /// <summary>
    /// Reads the send time, inspection code and report name from a date confirmation; any of the
    /// three may come back null.
    /// </summary>
    public interface IReportDateConfirmationContentParser
    {
        [CanBeNull]
        System.DateTime? GetSendTime();

        [CanBeNull]
        string GetInspectionCode();

        [CanBeNull]
        string GetReportName();
    }

    /// <summary>
    /// Builds a WarrantDBCacheItem for an organization, which must not be null. The warrant content
    /// may be null, and the flag says whether a warrant is needed.
    /// </summary>
    public interface IWarrantDBCacheItemFactory
    {
        WarrantDBCacheItem Create([NotNull] IOrganization organization, bool needWarrantFlag, [CanBeNull] byte[] warrantContent);
    }
}

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base
{
    /// <summary>
    /// DeliveryNotifications is annotated never null, so an empty list, not null, stands for no
    /// notifications.
    /// </summary>
    public interface IFns534DC : IFnsDC
    {
        [CanBeNull]
        IWarrantDocument Warrant { get; }

        [CanBeNull]
        IProviderProtocol WarrantProviderProtocol { get; }

        [CanBeNull]
        DateConfirmationDocument DateConfirmation { get; }

        [CanBeNull]
        ErrorMessageDocument ErrorMessage { get; }

        [NotNull]
        List<DeliveryNotificationDocument> DeliveryNotifications { get; }
    }

    /// <summary>
    /// Looks up a document of a given System.Type inside an IFns534DC, and both lookups may return
    /// null. One finds a document that has no delivery notification; the other finds the delivery
    /// notification for a parent document type.
    /// </summary>
    public interface IFns534DCDocumentProvider
    {
        [CanBeNull]
        IDocument FindDocumentWithNoDeliveryNotification([NotNull] IFns534DC dc, [NotNull] System.Type documentType);

        [CanBeNull]
        IDocument FindDeliveryNotificationDocument([NotNull] IFns534DC dc, [NotNull] System.Type parentDocumentType);
    }

    /// <summary>
    /// Reads an IdFile string from raw document data.
    /// </summary>
    public interface IFnsDocumentParser
    {
        string GetIdFile(TelnoVik.GARLENOR.LandaNex.Tools.Data.IData data);
    }

    /// <summary>
    /// Exposes the file name and Knd read from a warrant.
    /// </summary>
    public interface IWarrantContentParser
    {
        string FileName { get; }
        string Knd { get; }
    }
}
