/*
 * Passes the job's account and the subjects the job yields to the subject personificator, which
 * updates their details. The subjects are resolved through this task's circulation manager, and
 * the task returns no result.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    using System.Collections.Generic;

    using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
    using TelnoVik.GARLENOR.LandaNex.Core.Service;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

    public class UpdateSubjectPersonificatorDetailsTask : Task
    {
        public UpdateSubjectPersonificatorDetailsTask(IDCManager dcManager, ISubjectPersonificator subjectPersonificator)
        {
            this.dcManager = dcManager;
            this.subjectPersonificator = subjectPersonificator;
        }

        protected override object DoExecute(IJob job)
        {
            this.subjectPersonificator.UpdateDetails(job.GetAccount(), this.GetSubjects(job));
            return null;
        }

        private IEnumerable<ISubject> GetSubjects(IJob job)
        {
            return job.GetSubjects(this.dcManager);
        }

        private readonly IDCManager dcManager;
        private readonly ISubjectPersonificator subjectPersonificator;
    }
}
