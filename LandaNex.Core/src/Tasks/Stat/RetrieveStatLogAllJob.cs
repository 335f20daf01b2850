/*
 * Defines the Stat log job that retrieves the whole history rather than only new packages. GetFrom
 * ignores the account and package type and returns the minimal database date, To stays null, and
 * RetrieveStatLogTask is its only task type.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Stat
{
    [RetrieveLogAllJob]
    public class RetrieveStatLogAllJob : LogJobBase
    {
        public RetrieveStatLogAllJob([NotNull] IAccount account)
            : base(account, DCType.Stat)
        {
        }

        public override bool IsMainTask(ITask task)
        {
            return task is RetrieveStatLogTask;
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            yield return typeof(RetrieveStatLogTask);
        }

        public override DateTime GetFrom(IAccount account, Type packageType)
        {
            // Unlike RetrieveStatLogJob, which starts from the account's last package time.
            return DateTimeExtensions.MinimalDbDateTime;
        }

        public override DateTime? To
        {
            get { return null; }
        }
    }
}
