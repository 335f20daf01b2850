/*
 * Declares the base view that every circulation descriptor here extends. It holds identity and
 * type, creator, timestamps, UI status, organization and operator labels, and the flags for which
 * actions may be offered. Because it extends IComparable, descriptors can be sorted by the
 * ordering their implementation defines.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors
{
    public interface IDCViewDescriptor : IComparable
    {
        DCType DCType { get; }

        Guid Id { get; }

        /// <summary>
        /// Nullable, so a circulation may have no creator.
        /// </summary>
        Guid? CreatorId { get; }

        /// <summary>
        /// IsRead, IsArchived and SendTime are the only settable members of this interface; every
        /// other member is read-only.
        /// </summary>
        bool IsRead { set; get; }

        bool IsArchived { set; get; }

        DateTime CreateTime { get; }

        DateTime? SendTime { set; get; }

        DCUIStatus DCUIStatus { get; }

        string InspectionCode { get; }

        string OrganizationId { get; }

        string OrganizationTitle { get; }

        string OperatorName { get; }

        bool HasErrors { get; }

        bool CanCheck { get; }

        bool CanSend { get; }

        bool CanSendWithErrors { get; }

        bool CanRemove { get; }

        bool CanPrint { get; }

        bool IsAutoArchivable { get; }

        bool IsArchivable { get; }
    }
}
