/*
 * Builds the FNS check result description; its only field set here is NeedWarrantFlag, which the
 * injected flag extractor reads from the check result's MetaInfo.
 */
using System;

using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2.CheckResultDescriptions;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters.Extractors
{
    public class FnsCheckResultDescriptionExtractor : IFnsCheckResultDescriptionExtractor
    {
        public FnsCheckResultDescriptionExtractor([NotNull] INeedWarrantFlagExtractor needWarrantFlagExtractor)
        {
            this.needWarrantFlagExtractor = needWarrantFlagExtractor ?? throw new ArgumentNullException(nameof(needWarrantFlagExtractor));
        }

        public Fns534ReportCheckResultDescription ExtractFrom(LandaNexCheckResultInfo checkResultInfo)
        {
            if (checkResultInfo == null)
                throw new ArgumentNullException(nameof(checkResultInfo));
            // Exceptions from the flag extractor, such as a missing or unparsable flag, propagate
            // unchanged to the caller.
            return new Fns534ReportCheckResultDescription
                {
                    NeedWarrantFlag = needWarrantFlagExtractor.ExtractFrom(checkResultInfo.MetaInfo)
                };
        }

        private readonly INeedWarrantFlagExtractor needWarrantFlagExtractor;
    }
}
