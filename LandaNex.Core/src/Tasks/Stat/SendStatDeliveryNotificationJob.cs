/*
 * Provides obligatory persisted jobs that send delivery notifications for documents of a stat
 * report circulation through the extern API. The abstract base builds the job from a parent
 * document, carrying its circulation, its id and the transaction id as job parameters. It builds
 * the display text from a transaction name that each subclass supplies. The two subclasses differ
 * only in the transaction URN they return and in which protocol version's notification document
 * they look up in the circulation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions.Providers;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Stat
{
    public abstract class SendStatDeliveryNotificationJob : PersistedDCJob, ISendDeliveryNotificationJob<IStatReportDC>
    {
        /// <summary>
        /// Filled lazily by the property below, so it is also available when a parameterless
        /// constructor created the job and nothing assigned it.
        /// </summary>
        private IUserInterfaceTransactionNameProvider userInterfaceTransactionNameProvider;

        protected SendStatDeliveryNotificationJob()
            : base(JobType.jtObligatory)
        {
        }

        /// <summary>
        /// parentDocument is dereferenced for its DC and Id while building the base call, so null
        /// throws here.
        /// </summary>
        protected SendStatDeliveryNotificationJob([NotNull] IDocument parentDocument, Guid transactionId, [CanBeNull] IJobManager jobManager)
            : base(JobType.jtObligatory, parentDocument.DC, parentDocument.Id, JobParam.GetTransactionParams(transactionId), jobManager)
        {
        }

        public abstract string GetTransactionName();
        public abstract IDeliveryNotificationDocument FindDeliveryNotification(IStatReportDC dc, Guid parentDocumentId);

        public override string Text()
        {
            // The subclass's transaction URN is turned into a user-facing name by the stat report
            // name provider, followed by the form name suffix.
            return "Отправка документа " + UserInterfaceTransactionNameProvider.Get(GetTransactionName()) + GetShortFormNameText();
        }

        public override bool IsMainTask(ITask task)
        {
            return task is ExternApiSendDeliveryNotificationTask<IStatReportDC>;
        }

        public bool ShouldUpdateLastChangeDate()
        {
            return true;
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // The notification sending task is listed ahead of the base job's tasks.
            return new[] { typeof(ExternApiSendDeliveryNotificationTask<IStatReportDC>) }.Concat(base.GetTaskTypesInternal());
        }

        private string GetShortFormNameText()
        {
            if (DC == null) return string.Empty;
            // The inherited DC is cast to IStatReportDC, so a circulation of another type throws
            // here; a null DC gives an empty suffix.
            var report = ((IStatReportDC)DC).GetReport();
            return " (" + report.FormName + ")";
        }

        private IUserInterfaceTransactionNameProvider UserInterfaceTransactionNameProvider
        {
            get { return userInterfaceTransactionNameProvider ?? (userInterfaceTransactionNameProvider = new StatReportUserInterfaceTransactionNameProvider()); }
        }
    }

    /// <summary>
    /// Receipt job for the first-version protocol; it finds its notification through
    /// FindProtocolV1DeliveryNotificationDocument.
    /// </summary>
    public class SendStatProtocolDeliveryNotificationJob : SendStatDeliveryNotificationJob
    {
        [OnlyForNHibernate]
        private SendStatProtocolDeliveryNotificationJob()
        {
        }

        public SendStatProtocolDeliveryNotificationJob([NotNull] IDocument parentDocument, Guid transactionId, [CanBeNull] IJobManager jobManager)
            : base(parentDocument, transactionId, jobManager)
        {
        }

        public override string GetTransactionName()
        {
            return "urn:transaction:statreport-protocol-receipt";
        }

        public override IDeliveryNotificationDocument FindDeliveryNotification(IStatReportDC dc, Guid parentDocumentId)
        {
            return dc.FindProtocolV1DeliveryNotificationDocument(parentDocumentId);
        }
    }

    /// <summary>
    /// Same as the job above but for the second-version protocol, with its own transaction URN and
    /// its own lookup method.
    /// </summary>
    public class SendStatProtocolV2DeliveryNotificationJob : SendStatDeliveryNotificationJob
    {
        [OnlyForNHibernate]
        private SendStatProtocolV2DeliveryNotificationJob()
        {
        }

        public SendStatProtocolV2DeliveryNotificationJob([NotNull] IDocument parentDocument, Guid transactionId, [CanBeNull] IJobManager jobManager)
            : base(parentDocument, transactionId, jobManager)
        {
        }

        public override string GetTransactionName()
        {
            return "urn:transaction:statreport-protocol-v2-receipt";
        }

        public override IDeliveryNotificationDocument FindDeliveryNotification(IStatReportDC dc, Guid parentDocumentId)
        {
            return dc.FindProtocolV2DeliveryNotificationDocument(parentDocumentId);
        }
    }
}
