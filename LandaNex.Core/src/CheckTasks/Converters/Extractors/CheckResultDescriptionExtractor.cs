/*
 * Chooses how to describe a check result based on the DCType of dc. Fns goes to the FNS extractor,
 * Fns534Submission goes to the submission extractor, and Sfr gets an empty
 * SimpleCheckResultDescription that reads nothing from the check result. Any other DCType throws
 * WrongDCTypeArgumentException, so a new type needs its own case here.
 */
using System;

using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2.CheckResultDescriptions;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters.Extractors
{
    public class CheckResultDescriptionExtractor : ICheckResultDescriptionExtractor
    {
        public CheckResultDescriptionExtractor([NotNull] IFnsCheckResultDescriptionExtractor fnsCheckResultDescriptionExtractor,
                                               [NotNull] IFns534SubmissionCheckResultDescriptionExtractor submissionCheckResultDescriptionExtractor)
        {
            this.fnsCheckResultDescriptionExtractor = fnsCheckResultDescriptionExtractor ?? throw new ArgumentNullException(nameof(fnsCheckResultDescriptionExtractor));
            this.submissionCheckResultDescriptionExtractor = submissionCheckResultDescriptionExtractor ?? throw new ArgumentNullException(nameof(submissionCheckResultDescriptionExtractor));
        }

        public ICheckResultDescription ExtractFrom(LandaNexCheckResultInfo checkResultInfo, IDC dc)
        {
            // Both arguments are checked before the switch even though they are not annotated, so
            // even the Sfr case rejects a null check result.
            if (checkResultInfo == null)
                throw new ArgumentNullException(nameof(checkResultInfo));
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            switch (dc.DCType)
            {
            case DCType.Fns:
                return fnsCheckResultDescriptionExtractor.ExtractFrom(checkResultInfo);
            case DCType.Fns534Submission:
                return submissionCheckResultDescriptionExtractor.ExtractFrom(checkResultInfo);
            case DCType.Sfr:
                return new SimpleCheckResultDescription();
            default:
                throw new WrongDCTypeArgumentException(dc);
            }
        }

        private readonly IFnsCheckResultDescriptionExtractor fnsCheckResultDescriptionExtractor;
        private readonly IFns534SubmissionCheckResultDescriptionExtractor submissionCheckResultDescriptionExtractor;
    }
}
