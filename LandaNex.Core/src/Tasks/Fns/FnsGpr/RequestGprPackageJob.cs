/*
 * A job that requests a GPR package for the given package info, optional mark and account.
 * IsActual returns true without checking any DC state. The display text depends on the transaction
 * name, and the job counts as initial only for the GnivcReport Report transaction.
 * RequestGPRPackageTaskStub is its only task type, and the base job's task types are not added.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.FnsGpr
{
    internal class RequestGprPackageJob : RequestFnsPackageJobBase
    {
        public RequestGprPackageJob(PackageInfo packageInfo, [CanBeNull] PackageMark packageMark, IAccount account)
            : base(packageInfo, packageMark, account)
        {
        }

        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            return true;
        }

        /// <summary>
        /// The transaction name "savedReportReceipt" maps to ReportReceipt and "savedNotification"
        /// maps to Notification, and each builds text from that type. Any other name falls back to
        /// the base text.
        /// </summary>
        public override string Text()
        {
            var gnivcTran = DCTypes.GnivcReport.TransactionTypes;
            if (PackageInfo.TransactionName == "savedReportReceipt")
                return GetText4Info(gnivcTran.ReportReceipt);
            if (PackageInfo.TransactionName == "savedNotification")
                return GetText4Info(gnivcTran.Notification);
            return base.Text();
        }

        public override bool IsInitialTransaction()
        {
            return PackageInfo.TransactionName == DCTypes.GnivcReport.TransactionTypes.Report.Name;
        }

        public override bool IsMainTask(ITask task)
        {
            return task is RequestGPRPackageTaskStub;
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            return new[] {typeof(RequestGPRPackageTaskStub)};
        }

        /// <summary>
        /// Combines the user-facing document name, looked up by transaction name, with the short
        /// form-name suffix supplied by the base class.
        /// </summary>
        private string GetText4Info(TransactionType infoTransaction)
        {
            var doctypeEx = infoTransaction.Name;
            var docType = FnsGprTransactionUserName.GetDocumentUserText(doctypeEx);
            return $"Получение документа {docType}{GetShortFormNameText()}";
        }
    }
}
