/*
 * Helper for running jobs. It opens a disposable transaction scope, optionally for a job,
 * initializes and checks jobs, refreshes active accounts, and lists the tasks a job runs.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;

#pragma warning disable 1591


namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface IJobExecutionHelper
    {
        IDisposable BeginTransaction([CanBeNull] IJob job = null);
        void Init(IJob job);
        bool IsActual(IJob job);
        IList<AccountUpdateInfo> UpdateActiveAccounts();
        IEnumerable<ITask> GetTasks(IJob job);
    }
}
