/*
 * Base class for jobs that work on an FNS report document circulation. The user-visible text is
 * Name followed by the report's form name in parentheses. The hint comes from
 * FnsReportDCJobHintConstructor, and the only subject is the document circulation's organization.
 * Both the form-name suffix and the hint are computed on first read and cached in fields for the
 * rest of the job's life.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public abstract class FnsReportDCJob : PersistedDCJob, IFnsJob
    {
        /// <summary>
        /// A null field means not yet computed. GetFormNameText returns an empty string rather than
        /// null, so once read the value is never recomputed, even if DC was null at that moment.
        /// </summary>
        private string formNameText;
        private string hint;

        protected abstract string Name { get; }

        internal FnsReportDCJob(JobType jobType) : base(jobType)
        {
        }

        /// <summary>
        /// The parent document supplies both the document circulation and its own id to the
        /// persisted base job.
        /// </summary>
        internal FnsReportDCJob(JobType jobType, [NotNull] IDocument parentDocument, Dictionary<string, string> jobParams, IJobManager jobManager)
            : base(jobType, parentDocument.DC, parentDocument.Id, jobParams, jobManager)
        {
        }

        /// <summary>
        /// Delegates with null job parameters; the job manager is optional.
        /// </summary>
        internal FnsReportDCJob(JobType jobType, [NotNull] IDocument parentDocument, IJobManager jobManager = null)
            : this(jobType, parentDocument, null, jobManager)
        {
        }

        public override string Text()
        {
            // For example, a Name of "N" and a FormNameFromKnd of "F" give "N (F)"; with no DC the
            // result is just "N".
            return Name + FormNameText;
        }

        public override ISubject[] GetSubjects(IDCManager dcManager)
        {
            // A missing document circulation yields an empty subject array instead of an array
            // holding null.
            var dc = (IFnsReportDC)dcManager.FindDC(DCId);
            if (dc == null)
            {
                return new ISubject[0];
            }
            return new ISubject[] { dc.Organization };
        }

        public override string Hint
        {
            // The hint constructor returns an empty string for a null DC, and that empty string is
            // cached like any other value.
            get { return hint ?? (hint = FnsReportDCJobHintConstructor.GetHint((IFnsReportDC)DC)); }
        }

        [NotNull]
        private string GetFormNameText()
        {
            if (DC != null)
            {
                return String.Format(" ({0})", ((IFnsReportDC)DC).GetReport().FormNameFromKnd);
            }
            return string.Empty;
        }

        private string FormNameText
        {
            get { return formNameText ?? (formNameText = GetFormNameText()); }
        }
    }
}
