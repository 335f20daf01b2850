/*
 * Describes a job that fetches one incoming stat report package through the extern API. It runs
 * RequestOrganizationTask, then the generic package request task for stat circulations, then a
 * task that adds decrypted-content sending, followed by the base job's tasks. Init must run before
 * Text for the form name to appear. The job counts as initial only for the report transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.DecryptedContentSending;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Stat
{
    [Obsolete("This used by DC.API V1 mechanism. Use RequestDCApiV2StatTransactionJob. Only for StatReportTransactionsReceiving_Test")]
    public class RequestExternApiStatPackageJob : RequestPackageJobBase
    {
        /// <summary>
        /// Assigned only in Init. It stays null before that, or when the circulation is not found,
        /// and Text then has no form suffix.
        /// </summary>
        private IStatReportDC dc;

        public RequestExternApiStatPackageJob(PackageInfo packageInfo, [CanBeNull] PackageMark packageMark, IAccount account)
            : base(packageInfo, packageMark, account)
        {
        }

        public override bool IsMainTask(ITask task)
        {
            return task is RequestExternApiPackageTask<IStatReportDC>;
        }

        public override void Init(IDCManager dcManager)
        {
            base.Init(dcManager);
            // The cast throws if the id belongs to a circulation of another kind; a null lookup
            // result stays null.
            dc = (IStatReportDC)dcManager.FindDC(PackageInfo.DCId);
        }

        public override string Text()
        {
            return "Получение документа " + PackageInfo.GetDocumentUserText() + GetShortFormNameText();
        }

        public override bool IsInitialTransaction()
        {
            // Only packages of the report transaction itself are initial, and receipts and other
            // transactions of the same circulation are not. SendStatReportTaskImpl reads the sent
            // report back through the same URN.
            return PackageInfo.TransactionName == "urn:transaction:statreport-report";
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            return new[]
                {
                    typeof(RequestOrganizationTask),
                    typeof(RequestExternApiPackageTask<IStatReportDC>),
                    typeof(AddSendDecryptedContentBackgroundTask)
                }.Concat(base.GetTaskTypesInternal());
        }

        private string GetShortFormNameText()
        {
            if (dc == null) return string.Empty;
            var report = dc.GetReport();
            // Produces a space, then the form name in parentheses, appended directly after the
            // document text.
            return " (" + report.FormName + ")";
        }
    }
}
