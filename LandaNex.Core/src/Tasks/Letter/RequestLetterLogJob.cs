/*
 * Sets up an open-ended letter log job for an account. Each package type's start time is the
 * account's last recorded package time for that type, and To gives no end time. It runs a fixed
 * sequence: PFR letter log retrieval, letter log retrieval, then creation of request package jobs.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.PfrLetters;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Letter
{
    internal class RequestLetterLogJob : LogJobBase
    {
        public RequestLetterLogJob(IAccount account)
            : base(account, DCType.Letter)
        {
        }

        public override bool IsMainTask(ITask task)
        {
            return task is RetrieveLetterLogTask;
        }

        public override DateTime GetFrom(IAccount account, Type packageType)
        {
            return account.GetLastPackageTime(packageType);
        }

        public override DateTime? To
        {
            get { return null; }
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // Unlike the period job, this list does not append the base's task types, so the order
            // here is the whole sequence.
            yield return typeof(RetrievePfrLetterLogTask);
            yield return typeof(RetrieveLetterLogTask);
            yield return typeof(CreateRequestPackageJobsTask);
        }
    }
}
