/*
 * Base for one-session jobs that ask the server for new documents of one document-circulation
 * type. Subclasses supply the time window through GetFrom and To, and results collect in
 * PackageInfoList.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    using System;

    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
    using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;
    using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;

    public abstract class LogJobBase : Job, ILogJobBase
    {
        protected LogJobBase(IAccount account, DCType dcType)
            : base(JobType.jtOneSession, account)
        {
            this.dcType = dcType;
            PackageInfoList = new PackageInfoList();
        }

        public abstract DateTime GetFrom(IAccount account, Type packageType);

        public override string Text()
        {
            return String.Format("Запрос новых документов \"{0}\" на сервере", this.dcType.GetEnumDescription());
        }

        public override bool EqualsJob(IJob job)
        {
            // Adds an account check on top of base equality, so the same request for different
            // accounts counts as distinct jobs.
            return base.EqualsJob(job) && HasEqualAccount(job);
        }

        public PackageInfoList PackageInfoList { get; private set; }

        public abstract DateTime? To { get; }

        public override JobCategory JobCategory
        {
            get { return JobCategory.DCLogRequesting; }
        }

        private bool HasEqualAccount(IJob job)
        {
            // Two null accounts match and a single null does not; otherwise the accounts match
            // only when their Ids are equal.
            if(Account == null)
                return job.Account == null;
            if(job.Account == null)
                return false;
            return Account.Id == job.Account.Id;
        }

        private readonly DCType dcType;
    }
}
