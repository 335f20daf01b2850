/*
 * Task that passes the job's account to an injected implementation, which does all of the work,
 * and gives back no result. The account is read through GetAccount, so a job that has no account
 * fails with an ApplicationException before the implementation is called.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class AddLoadPrintedFormJobsTask : Task
    {
        public AddLoadPrintedFormJobsTask(IAddLoadPrintedFormJobsTaskImpl taskImpl)
        {
            // The implementation is stored as given, with no null check, so a null only fails
            // later when DoExecute runs.
            this.taskImpl = taskImpl;
        }

        protected override object DoExecute(IJob job)
        {
            taskImpl.Execute(job.GetAccount());
            return null;
        }

        private readonly IAddLoadPrintedFormJobsTaskImpl taskImpl;
    }
}
