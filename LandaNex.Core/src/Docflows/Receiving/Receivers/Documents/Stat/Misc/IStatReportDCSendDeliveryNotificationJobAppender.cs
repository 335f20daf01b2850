/*
 * Adds a delivery-notification job for an IStatReportDC's parent document and returns a bool
 * outcome.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Stat.Misc
{
    public interface IStatReportDCSendDeliveryNotificationJobAppender
    {
        /// <summary>
        /// createJob receives the parent document, a Guid and an IJobManager, and must build the
        /// ISendDeliveryNotificationJob. The appender supplies those arguments when it calls it.
        /// </summary>
        bool AppendJob(
            [NotNull] IAccount account,
            [NotNull] IStatReportDC dc,
            [NotNull] LandaNexTransaction transaction,
            [NotNull] IDocument parentDocument,
            [NotNull] Func<IDocument, Guid, IJobManager, ISendDeliveryNotificationJob<IStatReportDC>> createJob);
    }
}
