/*
 * Base for PFR report jobs. It replaces the inherited update-account task list with
 * UpdateAccountFromDCTask alone, which subclasses such as SendPFRReportJob then extend.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public abstract class PFRReportJob : PFRJob
    {
        protected PFRReportJob(JobType jobType, IDC dc, System.Guid documentId, IJobManager jobManager) : base(jobType, dc, documentId, jobManager)
        {
        }

        protected PFRReportJob(JobType jobType) : base(jobType)
        {
        }

        protected override IEnumerable<System.Type> GetUpdateAccountTasksTypes()
        {
            // The base class's update-account tasks are not included.
            yield return typeof(UpdateAccountFromDCTask);
        }
    }
}
