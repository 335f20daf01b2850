/*
 * One-session job that fetches a single package of a circulation. The package info sets the job's
 * circulation id, its display text and its equality, which means the same package id. The task
 * list depends on the job's state. A failure is recorded as a bad transaction before it is
 * rethrown with a message for the user.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using IAccount = TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount;
using JobType = TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobType;
using PackageMark = TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.PackageMark;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public abstract class RequestPackageJobBase : DCJob, IRequestPackageJob
    {
        protected RequestPackageJobBase(PackageInfo packageInfo, [CanBeNull] PackageMark packageMark, IAccount account)
            : base(JobType.jtOneSession, account)
        {
            PackageInfo = packageInfo;
            PackageMark = packageMark;
        }

        public override IJobContinuationCapability GetJobContinuationCapability()
        {
            return new RequestPackageJobContinuationCapability();
        }

        public PackageInfo PackageInfo { get; private set; }
        public PackageMark PackageMark { get; private set; }
        public ExternPackage ExternPackage { get; set; }

        public override string Text()
        {
            return "Получение документа " + PackageInfo.GetDocumentUserText();
        }

        public override bool EqualsJob(IJob job)
        {
            if(job == null)
                return false;
            // Two jobs for the same package id count as duplicates. The cast assumes the other job
            // is an IRequestPackageJob.
            return base.EqualsJob(job) && ((IRequestPackageJob)job).PackageInfo.PackageId == PackageInfo.PackageId;
        }

        public override Guid DCId
        {
            get { return PackageInfo.DCId; }
        }

        public override void ProcessException(Exception exception)
        {
            // Without an account nothing is recorded, but the wrapped exception is still thrown.
            if(Account != null)
                new BadDCUtility().UpdateOrCreateBadTransactionInfoAndRegisterPackage(Account, PackageInfo, PackageMark, exception);
            // The original exception becomes the inner exception. The added text says the document
            // was saved to "Unloaded documents" and can be requested again once the problem is
            // fixed.
            throw new Exception(exception.Message + "\nДокумент, который не удалось получить, сохранен в \"Незагруженных документах\". Когда проблема будет устранена, его можно будет попытаться получить повторно.", exception);
        }

        public override JobCategory JobCategory
        {
            get { return JobCategory.DCRequesting; }
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // The tasks run in this order: DC meta request for an initial transaction, mark
            // registration when a mark exists, the DCJob tasks, and finally removal of the bad
            // transaction info. For example, a non-initial transaction with no mark gets move from
            // archive, UI update and removal of the bad info, after the account tasks that Job
            // puts first.
            var result = new List<Type> {};
            if(IsInitialTransaction())
                result.Add(typeof(RequestDCMetaTask));
            if (PackageMark != null)
                result.Add(typeof(RegisterPackageTask));
            result.AddRange(base.GetTaskTypesInternal());
            result.Add(typeof(RemoveBadTransactionInfoTask));
            return result;
        }

        public abstract bool IsInitialTransaction();
    }
}
