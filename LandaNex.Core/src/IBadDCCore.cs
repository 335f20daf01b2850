/*
 * Declares operations over BadDCInfo records, found by their own id or by a circulation id:
 * listing suitable records, removing one, retrying a package request for a record or for a bad
 * transaction, and building request-package jobs. Retries and job creation both carry a metrics
 * event id.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public interface IBadDCCore
    {
        [NotNull]
        ICollection<BadDCInfo> GetSuitable();

        [CanBeNull]
        BadDCInfo Find(Guid badDCInfoId);

        [CanBeNull]
        BadDCInfo FindByDCid(Guid dcId);

        void Remove(Guid badDCInfoId);

        void RetryRequestPackage([NotNull] BadDCInfo badDCInfo, Guid metricsEventId);

        bool RetryRequestPackage([NotNull] IBadTransactionInfo badTransactionInfo, Guid metricsEventId);

        [NotNull]
        ICollection<IJob> CreateRequestPackageJobs(Guid badDCInfoId, Guid metricsEventId);
    }
}
