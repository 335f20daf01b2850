/*
 * Adds a delivery-notification job for any IFns534DC type, given the transaction carrying the
 * reply and the document involved.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534
{
    public interface IFns534SendDeliveryNotificationJobAppender
    {
        /// <summary>
        /// Generic over TFns534DC so that createJob returns an ISendDeliveryNotificationJob of that
        /// exact DC type. The bool result reports the outcome.
        /// </summary>
        bool AppendJob<TFns534DC>(
            [NotNull] IAccount account,
            [NotNull] TFns534DC dc,
            [NotNull] LandaNexTransaction transactionWithReply,
            [NotNull] IDocument document,
            [NotNull] Func<IDocument, Guid, IJobManager, ISendDeliveryNotificationJob<TFns534DC>> createJob) where TFns534DC : IFns534DC;
    }
}
