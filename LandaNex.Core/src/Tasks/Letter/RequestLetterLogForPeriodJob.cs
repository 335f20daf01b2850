/*
 * Sets up a letter log job over a fixed period. The constructor passes the from and to times, the
 * account and DCType.Letter to the base. RetrieveLetterLogTask is treated as the main task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.PfrLetters;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Letter
{
    public class RequestLetterLogForPeriodJob : RequestLogForPeriodJobBase
    {
        public RequestLetterLogForPeriodJob(DateTime from, DateTime to, IAccount account)
            : base(from, to, account, DCType.Letter)
        {
        }

        public override bool IsMainTask(ITask task)
        {
            return task is RetrieveLetterLogTask;
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            var innerTaskTypes = new[] {typeof(RetrievePfrLetterLogTask), typeof(RetrieveLetterLogTask)};
            // Concat puts the PFR letter log task and the letter log task ahead of whatever task
            // types the base contributes.
            return innerTaskTypes.Concat(base.GetTaskTypesInternal());
        }
    }
}
