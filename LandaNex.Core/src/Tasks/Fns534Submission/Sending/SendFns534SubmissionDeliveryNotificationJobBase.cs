/*
 * Shared base for jobs that send a taxpayer receipt in a submission circulation. Each subclass
 * supplies a transaction name, whether to update the last-change date, and how to find its
 * receipt. The base ties the job to the parent document's circulation and id, stores the
 * transaction id as a job parameter, and puts the receipt-sending task before the inherited tasks.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Sending
{
    public abstract class SendFns534SubmissionDeliveryNotificationJobBase : PersistedDCJob, ISendDeliveryNotificationJob<IFns534SubmissionDC>
    {
        public abstract string GetTransactionName();

        public abstract bool ShouldUpdateLastChangeDate();

        public abstract IDeliveryNotificationDocument FindDeliveryNotification(IFns534SubmissionDC dc, Guid parentDocumentId);

        /// <summary>
        /// parentDocument is dereferenced for its circulation and id without a null check, so a
        /// null argument throws here. The job type is always jtObligatory.
        /// </summary>
        protected SendFns534SubmissionDeliveryNotificationJobBase([NotNull] IDocument parentDocument, Guid transactionId, [CanBeNull] IJobManager jobManager) 
            : base(
                JobType.jtObligatory, 
                parentDocument.DC, 
                parentDocument.Id, 
                JobParam.GetTransactionParams(transactionId), 
                jobManager)
        {
        }

        /// <summary>
        /// Sets only the job type and leaves the circulation, document and transaction parameters
        /// unset.
        /// </summary>
        protected SendFns534SubmissionDeliveryNotificationJobBase(JobType jobType) 
            : base(jobType)
        {
        }

        public override bool IsMainTask(ITask task)
        {
            return task is DocflowsApiV2SendFns534SubmissionDeliveryNotificationTask;
        }

        /// <summary>
        /// The receipt-sending task runs first, followed by the base job's tasks.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<Type> GetTaskTypesInternal()
        {
            return new[]
                {
                    typeof(DocflowsApiV2SendFns534SubmissionDeliveryNotificationTask)
                }
                .Concat(base.GetTaskTypesInternal());
        }
    }
}
