/*
 * Supplies reporting period, GFVs and form name for DCs that expose a Fns534 submission. Any other
 * DC, or one without a submission, yields null.
 */
using System;
using System.Collections.Generic;
using Reporting.Api.Models.Info.Event;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Gui.PeriodDescriptors;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.VariablesExtractors
{
    public class Fns534SubmissionMetricsVariablesExtractor : IMetricsVariablesExtractor
    {
        public Fns534SubmissionMetricsVariablesExtractor([NotNull] IGfvGetter gfvGetter)
        {
            this.gfvGetter = gfvGetter ?? throw new ArgumentNullException(nameof(gfvGetter));
        }

        public IDictionary<string, VariableValue> Extract(IDC dc)
        {
            var fns534Dc = dc as IFns534SubmissionDC;
            var fns534Submission = fns534Dc?.GetSubmission();
            // Both a DC of another type and a null submission end here, because the cast and
            // GetSubmission are chained with null-conditional access.
            if (fns534Submission == null)
                return null;

            return new Dictionary<string, VariableValue>
            {
                {
                    "ReportingPeriods",
                    PeriodDescription.GetDescription(
                        new LandaNexDatePeriod
                        {
                            Begin = fns534Submission.ReportingPeriodStart,
                            End = fns534Submission.ReportingPeriodFinish,
                        })
                },
                {"GFVs", gfvGetter.GetFor(fns534Submission)},
                {"FormNames", fns534Submission.FormName},
            };
        }

        [NotNull] private readonly IGfvGetter gfvGetter;
    }
}
