/*
 * Builds the Fns534SubmissionCheckResultDescription for a check result and fills only
 * NeedWarrantFlag, which the injected INeedWarrantFlagExtractor reads from the result's MetaInfo.
 */
using System;
using JetBrains.Annotations;
using KE.API.ExternDocflowServiceV2.CheckResultDescriptions;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters.Extractors
{
    public class Fns534SubmissionCheckResultDescriptionExtractor : IFns534SubmissionCheckResultDescriptionExtractor
    {
        private readonly INeedWarrantFlagExtractor needWarrantFlagExtractor;

        public Fns534SubmissionCheckResultDescriptionExtractor([NotNull] INeedWarrantFlagExtractor needWarrantFlagExtractor)
        {
            this.needWarrantFlagExtractor = needWarrantFlagExtractor ?? throw new ArgumentNullException(nameof(needWarrantFlagExtractor));
        }

        /// <summary>
        /// Throws ArgumentNullException on a null result. MetaInfo is passed on unchanged, so how a
        /// missing or empty MetaInfo is treated depends entirely on the flag extractor.
        /// </summary>
        public Fns534SubmissionCheckResultDescription ExtractFrom(LandaNexCheckResultInfo checkResultInfo)
        {
            if(checkResultInfo == null)
                throw new ArgumentNullException(nameof(checkResultInfo));
            return new Fns534SubmissionCheckResultDescription
                {
                    NeedWarrantFlag = needWarrantFlagExtractor.ExtractFrom(checkResultInfo.MetaInfo)
                };
        }
    }
}
