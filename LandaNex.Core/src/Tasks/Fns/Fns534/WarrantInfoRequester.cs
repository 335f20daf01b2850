/*
 * Decides whether an FNS-534 document circulation needs a warrant and, if it does, fetches the
 * warrant data. It gets the warrant check task for the DC, validates it into a check result, and
 * reads the need-warrant option from that result's metadata. It then either returns a not-needed
 * marker or passes the DC and the result to IWarrantInfoDataRequester.
 */
using System;
using JetBrains.Annotations;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters.Extractors;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Warrant;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534
{
    public class WarrantInfoRequester : IWarrantInfoRequester
    {
        private readonly IWarrantCheckTaskFacade warrantCheckTaskFacade;
        private readonly IWarrantCheckResultValidator checkResultValidator;
        private readonly INeedWarrantFlagExtractor needWarrantFlagExtractor;
        private readonly IWarrantInfoDataRequester warrantInfoDataRequester;

        public WarrantInfoRequester(
            [NotNull] IWarrantCheckTaskFacade warrantCheckTaskFacade,
            [NotNull] INeedWarrantFlagExtractor needWarrantFlagExtractor,
            [NotNull] IWarrantCheckResultValidator checkResultValidator,
            [NotNull] IWarrantInfoDataRequester warrantInfoDataRequester)
        {
            this.warrantCheckTaskFacade = warrantCheckTaskFacade ?? throw new ArgumentNullException(nameof(warrantCheckTaskFacade));
            this.needWarrantFlagExtractor = needWarrantFlagExtractor ?? throw new ArgumentNullException(nameof(needWarrantFlagExtractor));
            this.checkResultValidator = checkResultValidator ?? throw new ArgumentNullException(nameof(checkResultValidator));
            this.warrantInfoDataRequester = warrantInfoDataRequester ?? throw new ArgumentNullException(nameof(warrantInfoDataRequester));
        }

        /// <summary>
        /// Only CheckWarrantOption.NoNeed returns early, and every other option goes to the data
        /// requester. The early result uses a different enum, NeedWarrantFlag.NotNeed. For example,
        /// metadata that yields NoNeed returns WarrantInfoData(NotNeed) without any request.
        /// </summary>
        public WarrantInfoData GetWarrantInfo(IFns534DC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            var checkTask = warrantCheckTaskFacade.GetFor(dc);
            var checkResultInfo = checkResultValidator.Validate(checkTask, dc);
            if (needWarrantFlagExtractor.ExtractFrom(checkResultInfo.MetaInfo) == CheckWarrantOption.NoNeed)
                return new WarrantInfoData(NeedWarrantFlag.NotNeed);
            return warrantInfoDataRequester.RequestWarrantFor(dc, checkResultInfo);
        }
    }
}
