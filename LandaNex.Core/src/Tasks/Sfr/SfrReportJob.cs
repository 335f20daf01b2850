/*
 * Serves as the base for persisted jobs on SFR report DCs. It requests account updates only
 * through UpdateAccountFromDCTask and reports the DC's SFR inspection as the job's only subject.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    public abstract class SfrReportJob : PersistedDCJob
    {
        protected SfrReportJob(JobType jobType)
            : base(jobType)
        {
        }

        /// <summary>
        /// Both constructors only hand their arguments to PersistedDCJob; this one also binds a DC,
        /// a document id and a job manager.
        /// </summary>
        protected SfrReportJob(JobType jobType, [NotNull] IDC dc, Guid documentId, [NotNull] IJobManager jobManager)
            : base(jobType, dc, documentId, jobManager)
        {
        }

        protected override IEnumerable<Type> GetUpdateAccountTasksTypes()
        {
            yield return typeof(UpdateAccountFromDCTask);
        }

        public override ISubject[] GetSubjects([NotNull] IDCManager dcManager)
        {
            // The DC is requested from the base class as ISfrReportDC through the given manager on
            // each call, and its SfrInspection becomes the single subject.
            var dc = GetDC<ISfrReportDC>(dcManager);
            return new ISubject[] { dc.SfrInspection };
        }
    }
}
