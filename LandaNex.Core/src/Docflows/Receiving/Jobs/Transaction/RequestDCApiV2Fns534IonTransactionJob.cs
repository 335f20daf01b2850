/*
 * Defines receive-side jobs for single transactions fetched through the V2 request task, one for
 * IFnsIonDC and one for IStatReportDC, plus the task that queues decrypted-content sending. Each
 * job lists RequestOrganizationTask, RequestDСApiV2TransactionTask closed over its circulation
 * type and AddSendDecryptedContentBackgroundTask ahead of the base job's tasks. Each job names the
 * request task as its main task and says which transaction names start a new circulation. That
 * answer reaches DCProvider.GetOrCreateDC through the request task and decides whether a
 * circulation missing from the database may be created. The request task assigns
 * packageInfo.Transaction on success, and the background task reads it from there.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions.Converting;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.CommonTools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Transaction.TaskActualityDetectors;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Transaction.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Transaction
{
    [Obsolete("Используется только в функтестах на получение ИОНа через landanex.api")]
    public class RequestDCApiV2Fns534IonTransactionJob : RequestPackageJobBase
    {
        public RequestDCApiV2Fns534IonTransactionJob([NotNull] PackageInfo packageInfo, [CanBeNull] PackageMark packageMark, [NotNull] IAccount account)
            : base(packageInfo, packageMark, account)
        {
        }

        public override bool IsMainTask(ITask task)
        {
            return task is RequestDСApiV2TransactionTask<IFnsIonDC>;
        }

        /// <summary>
        /// Any of three names returns true, compared by ordinal string equality; any other name,
        /// including null, means the circulation must already be stored for the transaction to be
        /// saved.
        /// </summary>
        public override bool IsInitialTransaction()
        {
            return PackageInfo.TransactionName == "request"
                   || PackageInfo.TransactionName == "urn:transaction:ion534-request"
                   || PackageInfo.TransactionName == TransactionType.Fns534Ion.Request;
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            return new[]
                {
                    typeof(RequestOrganizationTask),
                    typeof(RequestDСApiV2TransactionTask<IFnsIonDC>),
                    typeof(AddSendDecryptedContentBackgroundTask)
                }.Concat(base.GetTaskTypesInternal());
        }
    }

    /// <summary>
    /// Same shape as the job above but for IStatReportDC, with a single initial transaction name
    /// and a display text that adds the report's form name.
    /// </summary>
    public class RequestDCApiV2StatTransactionJob : RequestPackageJobBase
    {
        private IStatReportDC dc;

        public RequestDCApiV2StatTransactionJob([NotNull] PackageInfo packageInfo, [CanBeNull] PackageMark packageMark, [NotNull] IAccount account)
            : base(packageInfo, packageMark, account)
        {
        }

        public override bool IsMainTask(ITask task)
        {
            return task is RequestDСApiV2TransactionTask<IStatReportDC>;
        }

        /// <summary>
        /// Base initialization runs first; the cast throws if a stored circulation with this id is
        /// not an IStatReportDC, while a null lookup result leaves dc null.
        /// </summary>
        public override void Init(IDCManager dcManager)
        {
            base.Init(dcManager);
            dc = (IStatReportDC)dcManager.FindDC(PackageInfo.DCId);
        }

        public override string Text()
        {
            // For example, with document text D and a report whose form name is F the result is
            // "Получение документа D (F)"; with no stored circulation the text ends right after D.
            return "Получение документа " + PackageInfo.GetDocumentUserText() + GetShortFormNameText();
        }

        public override bool IsInitialTransaction()
        {
            return PackageInfo.TransactionName == "urn:transaction:statreport-report";
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            return new[]
                {
                    typeof(RequestOrganizationTask),
                    typeof(RequestDСApiV2TransactionTask<IStatReportDC>),
                    typeof(AddSendDecryptedContentBackgroundTask)
                }.Concat(base.GetTaskTypesInternal());
        }

        private string GetShortFormNameText()
        {
            if (dc == null)
                return string.Empty;
            return " (" + dc.GetReport().FormName + ")";
        }
    }

    public class AddSendDecryptedContentBackgroundTask : Task
    {
        public AddSendDecryptedContentBackgroundTask([NotNull] IDecryptedContentSendingBackgroundTasksCreationService backgroundTasksCreationService)
        {
            if(backgroundTasksCreationService == null) throw new ArgumentNullException("backgroundTasksCreationService");
            this.backgroundTasksCreationService = backgroundTasksCreationService;
        }

        /// <summary>
        /// Every exception from queueing is logged and swallowed and null is returned, so a failure
        /// here never fails the job; it reads packageInfo.Transaction, which the request task
        /// listed before it assigns on success.
        /// </summary>
        protected override object DoExecute(IJob job)
        {
            var packageInfo = ((IRequestPackageJob)job).PackageInfo;
            try
            {
            backgroundTasksCreationService.CreateForDCRequesting(job.GetAccount(), packageInfo, packageInfo.Transaction);
            }
            catch (Exception exception)
            {
                log.Error(string.Format("{0}. Error while trying to create task for transaction '{1}' with id '{2}' from DC '{3}' with id '{4}'", taskName, packageInfo.Transaction.Type, packageInfo.Transaction.Id, packageInfo.DCType, packageInfo.DCId), exception);
            }
            return null;
        }

        private readonly IDecryptedContentSendingBackgroundTasksCreationService backgroundTasksCreationService;

        private const string taskName = "AddSendDecryptedContentBackgroundTask";
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("");
    }
}
