/*
 * Bundles a failed job, its exception, the error presentation made for it and the user's decision,
 * and turns them into display texts. The error text is the presentation's message, the decision
 * text is the enum's description, and the tooltip puts the two on separate lines.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Jobs;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ErrorPresentations;
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;

namespace TelnoVik.GARLENOR.ReportsSender.Jobs
{
    /// <summary>
    /// A failed job with the error shown for it and what the user chose to do.
    /// </summary>
    internal class JobErrorWithDecision : IJobErrorWithDecision
    {
        /// <summary>
        /// The arguments are stored as given, with no null checks.
        /// </summary>
        public JobErrorWithDecision([NotNull] IJob job, [NotNull] Exception exception, JobProcessDecision decision, [NotNull] IJobErrorPresentation jobErrorPresentation)
        {
            Job = job;
            Exception = exception;
            this.decision = decision;
            JobErrorPresentation = jobErrorPresentation;
        }

        public string GetErrorText()
        {
            return JobErrorPresentation.ErrorMessage;
        }

        public string GetDecisionText()
        {
            return EnumDescriptor.GetEnumDescription(decision);
        }

        public string GetToolTipText()
        {
            // For example, the message "Timeout" and the decision description "Skip" give
            // "Timeout", a line break, then "Skip".
            return GetErrorText() + Environment.NewLine + GetDecisionText();
        }

        public IJob Job { get; }

        public Exception Exception { get; }

        public IJobErrorPresentation JobErrorPresentation { get; }

        /// <summary>
        /// The decision is reachable from outside only as text, through GetDecisionText.
        /// </summary>
        private readonly JobProcessDecision decision;
    }
}
