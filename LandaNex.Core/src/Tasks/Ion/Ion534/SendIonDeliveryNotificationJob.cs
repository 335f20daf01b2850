/*
 * Abstract base for jobs that send an ION 534 delivery notification for a document in a
 * circulation. It fixes the job type as obligatory, always runs
 * ExternApiSendIonDeliveryNotificationTask as its main task, and builds its display text from the
 * transaction name that each subclass supplies. A job stops being actual once a request-package
 * job for the same circulation and transaction name is queued. Subclasses choose the transaction
 * name, whether the last-change date is updated, and how the notification document is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions.Providers;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion.Ion534
{
    public abstract class SendIonDeliveryNotificationJob : PersistedDCJob, ISendDeliveryNotificationJob<IFnsIonDC>
    {
        protected SendIonDeliveryNotificationJob() : base(JobType.jtObligatory)
        {
            transactionNameProvider = new Fns534IonUserInterfaceTransactionNameProvider();
        }

        /// <summary>
        /// The circulation and document id come from parentDocument, which must not be null, and
        /// the transaction id is stored as job parameters.
        /// </summary>
        protected SendIonDeliveryNotificationJob([NotNull] IDocument parentDocument, Guid transactionId, [CanBeNull] IJobManager jobManager) : base(JobType.jtObligatory, parentDocument.DC, parentDocument.Id, JobParam.GetTransactionParams(transactionId), jobManager)
        {
            transactionNameProvider = new Fns534IonUserInterfaceTransactionNameProvider();
        }

        public abstract string GetTransactionName();

        public override string Text()
        {
            // The caption is the user-interface name of the subclass's transaction, looked up
            // through the ION transaction name provider.
            return "Отправка документа " + transactionNameProvider.Get(GetTransactionName());
        }

        public abstract bool ShouldUpdateLastChangeDate();
        public abstract IDeliveryNotificationDocument FindDeliveryNotification(IFnsIonDC dc, Guid parentDocumentId);

        public override bool IsMainTask(ITask task)
        {
            return task is ExternApiSendIonDeliveryNotificationTask;
        }

        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            // Even when the base checks pass, a queued request-package job for the same
            // circulation and transaction name makes this job not actual.
            return base.IsActual(dcManager, jobQueueEditor) && !RequestPackageJobUtility.ContainsRequestPackageJob(jobQueueEditor, DCId, GetTransactionName());
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // The send task comes first, ahead of any base task types.
            return new[] {typeof(ExternApiSendIonDeliveryNotificationTask)}.Concat(base.GetTaskTypesInternal());
        }

        private readonly Fns534IonUserInterfaceTransactionNameProvider transactionNameProvider;
    }
}
