/*
 * Job that retrieves the whole Fns log. GetFrom ignores the account and package type and returns
 * the minimal database date, To is null, and RetrieveFnsLogTask is the only task type as well as
 * the main task.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    /// <summary>
    /// Джоба, которая принудительно получает ВСЕ логи.
    /// </summary>
    [RetrieveLogAllJob]
    public class RetrieveFnsLogAllJob : LogJobBase
    {
        public RetrieveFnsLogAllJob(IAccount account)
            : base(account, DCType.Fns)
        {
        }

        public override bool IsMainTask(ITask task)
        {
            return task is RetrieveFnsLogTask;
        }

        public override DateTime GetFrom(IAccount account, Type packageType)
        {
            // The start does not depend on what the account has already received, so earlier
            // retrievals never narrow the interval.
            return DateTimeExtensions.MinimalDbDateTime;
        }

        public override DateTime? To => null;

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            yield return typeof(RetrieveFnsLogTask);
        }
    }
}
