/*
 * Base class for report-check jobs. It is a standard job bound to the report of an FNS document
 * circulation. It is not repeated after an access-rights exception, and it stays actual only while
 * the document circulation exists and can be checked. When the account is updated, it reassigns
 * the organization.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public abstract class CheckReportJobBase : FnsReportDCJob
    {
        /// <summary>
        /// The document circulation's report becomes the parent document, so dc must not be null; a
        /// null dc throws before the base constructor runs.
        /// </summary>
        protected CheckReportJobBase(IFnsReportDC dc)
            : base(JobType.jtStandard, dc.GetReport(), null)
        {
        }

        [OnlyForNHibernate]
        protected CheckReportJobBase()
            : base(JobType.jtStandard)
        {
        }

        public override JobContinuationCapability.IJobContinuationCapability GetJobContinuationCapability()
        {
            return new JobContinuationCapability.NoRepeatForExceptionContinuationCapability<Service.Transport.AccessRights.IAccessRightsException>();
        }

        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            var dc = dcManager.FindDC(DCId);
            // The base condition is evaluated first. A document circulation that is missing, or
            // whose CanCheck is false, makes the job no longer actual.
            return base.IsActual(dcManager, jobQueueEditor) && dc != null && dc.CanCheck;
        }

        protected override IEnumerable<Type> GetUpdateAccountTasksTypes()
        {
            yield return typeof(ReassignOrganizationTask<IFns534ReportManager>);
        }
    }
}
