/*
 * Takes a package list returned by a log-retrieval job, chooses a time window for it and queues
 * request-package jobs through packagesHelper. Process picks a path by job kind. Jobs the detector
 * flags as "retrieve all" get a dialog that asks for both a from and a to date. FNS, letter, ION
 * and stat log jobs ask only for a start date, and only when the account has no package mark for
 * the matching package-info type; otherwise they take the whole range. Any other job, or a list
 * with no groups, queues nothing. Every dialog is modal and owned by the window given to the
 * constructor.
 */
using System;
using System.Windows.Forms;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Stat;

namespace TelnoVik.GARLENOR.ReportsSender.Jobs
{
    public class LogJobResultProcessor : ILogJobResultProcessor
    {
        public LogJobResultProcessor([NotNull] IRetrieveLogAllJobDetector retrieveLogAllJobDetector, [NotNull] Func<IAccount, PackageInfoList, ISelectPackagesPeriodForm> createSelectPackagePeriodForm, [NotNull] Func<IAccount, PackageInfoList, DCType, ISelectPackagesFirstTimeForm> createSelectPackageFirstTimeForm, [NotNull] IWin32Window owner, [NotNull] IPackagesHelper packagesHelper)
        {
            this.retrieveLogAllJobDetector = retrieveLogAllJobDetector ?? throw new ArgumentNullException("retrieveLogAllJobDetector");
            this.createSelectPackagePeriodForm = createSelectPackagePeriodForm ?? throw new ArgumentNullException("createSelectPackagePeriodForm");
            this.createSelectPackageFirstTimeForm = createSelectPackageFirstTimeForm ?? throw new ArgumentNullException("createSelectPackageFirstTimeForm");
            this.owner = owner ?? throw new ArgumentNullException("owner");
            this.packagesHelper = packagesHelper ?? throw new ArgumentNullException("packagesHelper");
        }

        public void Process(IJob job, PackageInfoList packageInfoList)
        {
            if (job == null)
                throw new ArgumentNullException("job");
            if (packageInfoList == null)
                throw new ArgumentNullException("packageInfoList");
            IAccount account = job.GetAccount();
            // Checked before the type tests, so a job the detector flags always takes the period
            // path, even if it is also one of the types below.
            if (retrieveLogAllJobDetector.IsRetrieveLogAll(job))
                GetPackagesForPeriod(job, packageInfoList);
            else if (job is RetrieveFnsLogJob)
            {
                // Computed here and passed to the bool overload; this does the same as the Type
                // overload used for letter and stat jobs.
                bool doShowDialog = account.IsPackageMarkEmpty(typeof(Fns705PackageInfo));
                GetPackagesFromLeftTime(job, packageInfoList, DCType.Fns, doShowDialog);
            }
            else if (job is RetrieveLetterLogFromLastPackageTimeJob)
                GetPackagesFromLeftTime(job, packageInfoList, DCType.Letter, typeof(LetterPackageInfo));
            else if (job is RetrieveFnsIonLogFromLastPackageTimeJob)
            {
                bool doShowDialog = account.IsPackageMarkEmpty(typeof(FnsIon534PackageInfo));
                GetPackagesFromLeftTime(job, packageInfoList, DCType.Ion, doShowDialog);
            }
            else if (job is RetrieveStatLogJob)
                GetPackagesFromLeftTime(job, packageInfoList, DCType.Stat, typeof(StatPackageInfo));
        }

        private void GetPackagesForPeriod(IJob executingJob, PackageInfoList packageInfoList)
        {
            IAccount account = executingJob.GetAccount();
            // With no groups there is nothing to request, so no dialog is shown.
            if (packageInfoList.Groups.Count == 0)
                return;
            // The values are copied out inside the using block because the form is disposed once
            // it ends. The dates are read even if the user cancels, but they are used only on OK.
            var result = new PeriodResult();
            using (ISelectPackagesPeriodForm selectPackagePeriodForm = createSelectPackagePeriodForm.Invoke(account, packageInfoList))
            {
                result.DialogResult = selectPackagePeriodForm.ShowDialog(owner);
                result.SelectedFromDateTime = selectPackagePeriodForm.GetSelectedFromDateTime();
                result.SelectedToDateTime = selectPackagePeriodForm.GetSelectedToDateTime();
            }
            if (result.DialogResult == DialogResult.OK)
                ProcessPackageInfoList(packageInfoList, result.SelectedFromDateTime, result.SelectedToDateTime, account, executingJob);
        }

        private void GetPackagesFromLeftTime(IJob executingJob, PackageInfoList packageInfoList, DCType dcType, Type packageInfoType)
        {
            // For example, a letter job whose account has no mark for LetterPackageInfo gets true
            // here and will show the first-time dialog.
            bool doShowDialog = executingJob.GetAccount().IsPackageMarkEmpty(packageInfoType);
            GetPackagesFromLeftTime(executingJob, packageInfoList, dcType, doShowDialog);
        }

        /// <summary>
        /// doShowDialog true means the user picks the start date and the end is left open; false
        /// means the full range is processed without any dialog.
        /// </summary>
        private void GetPackagesFromLeftTime(IJob executingJob, PackageInfoList packageInfoList, DCType dcType, bool doShowDialog)
        {
            IAccount account = executingJob.GetAccount();
            if (packageInfoList.Groups.Count == 0)
                return;
            if (doShowDialog)
            {
                SelectedPackageFirstTimeResult result = GetLeftTime(account, packageInfoList, dcType);
                // If the user makes no start choice, nothing is queued.
                if (result.IsStartDateTimeSelected)
                    ProcessPackageInfoList(packageInfoList, result.SelectedStartDateTime, DateTime.MaxValue, account, executingJob);
            }
            else
                ProcessPackageInfoList(packageInfoList, DateTime.MinValue, DateTime.MaxValue, account, executingJob);
        }

        private SelectedPackageFirstTimeResult GetLeftTime([NotNull] IAccount account, [NotNull] PackageInfoList packageInfoList, DCType dcType)
        {
            using (ISelectPackagesFirstTimeForm selectPackageFirstTimeForm = createSelectPackageFirstTimeForm.Invoke(account, packageInfoList, dcType))
            {
                selectPackageFirstTimeForm.ShowDialog(owner);
                return selectPackageFirstTimeForm.GetResult();
            }
        }

        private void ProcessPackageInfoList(PackageInfoList packageInfoList, DateTime utcFrom, DateTime utcTo, IAccount account, IJob job)
        {
            // The lambda ignores both of its arguments, so every entry gets the same lower bound,
            // utcFrom.
            packagesHelper.CreateRequestPackageJobsAndInsert(packageInfoList, (_, __) => utcFrom, utcTo, account, job);
        }

        private readonly IRetrieveLogAllJobDetector retrieveLogAllJobDetector;
        private readonly Func<IAccount, PackageInfoList, ISelectPackagesPeriodForm> createSelectPackagePeriodForm;
        private readonly Func<IAccount, PackageInfoList, DCType, ISelectPackagesFirstTimeForm> createSelectPackageFirstTimeForm;
        private readonly IWin32Window owner;
        private readonly IPackagesHelper packagesHelper;

        /// <summary>
        /// A mutable holder for the period dialog's results, filled while the form is alive and
        /// read after it is disposed.
        /// </summary>
        private class PeriodResult
        {
            public DialogResult DialogResult;
            public DateTime SelectedFromDateTime;
            public DateTime SelectedToDateTime;
        }
    }
}
