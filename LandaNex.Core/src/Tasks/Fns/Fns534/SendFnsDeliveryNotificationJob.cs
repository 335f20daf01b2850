/*
 * Base for Fns534 delivery-notification jobs: each is an obligatory job tied to a parent document
 * and a transaction id, and subclasses supply the transaction name, the notification lookup in the
 * circulation and whether the last change date is updated. The job's main task is the Extern API
 * task that sends the delivery notification.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using global::TelnoVik.GARLENOR.LandaNex.Core.Data;
    using global::TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
    using global::TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
    using global::TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;
    using global::TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

    internal abstract class SendFnsDeliveryNotificationJob : FnsReportDCJob, ISendDeliveryNotificationJob<IFns534ReportDC>
    {
        protected SendFnsDeliveryNotificationJob()
            : base(JobType.jtObligatory)
        {
        }

        /// <summary>
        /// The transaction id is stored as job parameters built by JobParam.GetTransactionParams.
        /// </summary>
        protected SendFnsDeliveryNotificationJob([NotNull] IDocument parentDocument, Guid transactionId, [NotNull] IJobManager jobManager)
            : base(JobType.jtObligatory, parentDocument, JobParam.GetTransactionParams(transactionId), jobManager)
        {
        }

        public abstract string GetTransactionName();

        public override bool IsMainTask(ITask task)
        {
            return task is ExternApiSendDeliveryNotificationTask<IFns534ReportDC>;
        }

        public abstract bool ShouldUpdateLastChangeDate();

        public abstract IDeliveryNotificationDocument FindDeliveryNotification(IFns534ReportDC dc, Guid parentDocumentId);

        /// <summary>
        /// The send task type is listed first, ahead of the task types of the base job.
        /// </summary>
        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            return new[]
                {
                    typeof(ExternApiSendDeliveryNotificationTask<IFns534ReportDC>)
                }.Concat(base.GetTaskTypesInternal());
        }
    }
}
