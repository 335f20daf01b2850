/*
 * Log job fixed to a from/to window. GetFrom returns the same start for every account and package
 * type, and To exposes the end. Its only own task is CreateRequestPackageJobsTask, which reads
 * both values to create request jobs.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using IAccount = TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog
{
    /// <summary>
    /// DCJob, наследники которого читают лог документооборота за указанный период.
    /// </summary>
    public abstract class RequestLogForPeriodJobBase : LogJobBase
    {
        protected RequestLogForPeriodJobBase(DateTime from, DateTime to, IAccount account, DCType dcType)
            : base(account, dcType)
        {
            this.from = from;
            this.to = to;
        }

        public override DateTime GetFrom(IAccount account, Type packageType)
        {
            return from;
        }

        public override bool EqualsJob(IJob job)
        {
            if(job == null)
                return false;
            // Two jobs are equal only if the base check passes and both period bounds match
            // exactly.
            return
                base.EqualsJob(job) && ((RequestLogForPeriodJobBase)job).from == from && ((RequestLogForPeriodJobBase)job).to == to;
        }

        /// <summary>
        /// This is never null here, so the DateTime.MaxValue fallback in
        /// CreateRequestPackageJobsTask never applies to these jobs.
        /// </summary>
        public override DateTime? To
        {
            get { return to; }
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            yield return typeof(CreateRequestPackageJobsTask);
        }

        private readonly DateTime from;
        private readonly DateTime to;
    }
}
