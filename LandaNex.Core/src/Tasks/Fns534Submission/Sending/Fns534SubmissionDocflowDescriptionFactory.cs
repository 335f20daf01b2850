/*
 * Builds the v2 docflow description for one submission from its account and submission data. The
 * form version comes from the injected getter, and the reporting period is passed on only when it
 * spans an interval.
 */
using System;
using KE.API.ExternDocflowServiceV2.DocflowDescriptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Sending
{
    public class Fns534SubmissionDocflowDescriptionFactory : IDocflowDescriptionFactory<Fns534SubmissionDocflowDescription, IFns534SubmissionDC>
    {
        public Fns534SubmissionDocflowDescriptionFactory([NotNull] IGfvGetter gfvGetter)
        {
            this.gfvGetter = gfvGetter ?? throw new ArgumentNullException("gfvGetter");
        }

        public Fns534SubmissionDocflowDescription CreateDescription([NotNull] IFns534SubmissionDC dc)
        {
            // The NotNull attribute is only an annotation, so a null dc is rejected here before
            // GetAccount is called on it.
            if (dc == null)
                throw new ArgumentNullException("dc");
            var account = dc.GetAccount();
            var submission = dc.GetSubmission();
            // Equal start and finish mean no reporting interval; both period bounds are then sent
            // as DateTime.MinValue.
            var hasInterval = submission.ReportingPeriodStart != submission.ReportingPeriodFinish;

            // Recipient stays null when the account has no MriCode, while FinalRecipient always
            // takes the submission's IfnsCode.
            return new Fns534SubmissionDocflowDescription
                {
                    Gfv = gfvGetter.GetFor(submission),
                    Recipient = account.HasMriCode ? account.MriCode : null,
                    FinalRecipient = submission.IfnsCode,
                    PeriodBegin = hasInterval ? submission.ReportingPeriodStart : DateTime.MinValue,
                    PeriodEnd = hasInterval ? submission.ReportingPeriodFinish : DateTime.MinValue,
                };
        }

        private readonly IGfvGetter gfvGetter;
    }
}
