/*
 * Maps a check-result DTO from the API client into the core LandaNexCheckResultInfo model.
 * Documents and protocols are handed, element by element, to two injected converters. Meta info is
 * copied into a new dictionary here. The constructor rejects missing converters, so Convert can
 * use both without further checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models.Converters;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models.Converters
{
    public class CheckResultInfoDTOToLandaNexCheckResultInfoConverter : ICheckResultInfoDTOToLandaNexCheckResultInfoConverter
    {
        public CheckResultInfoDTOToLandaNexCheckResultInfoConverter([NotNull] ICheckDocumentDTOToLandaNexCheckDocumentConverter documentConverter, [NotNull] ICheckProtocolDTOToLandaNexCheckProtocolConverter protocolConverter)
        {
            if(documentConverter == null)
                throw new ArgumentNullException("documentConverter");
            if(protocolConverter == null)
                throw new ArgumentNullException("protocolConverter");
            this.documentConverter = documentConverter;
            this.protocolConverter = protocolConverter;
        }

        public LandaNexCheckResultInfo Convert(Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs.CheckResultInfoDTO checkResultInfoDTO)
        {
            if(checkResultInfoDTO == null)
                throw new ArgumentNullException("checkResultInfoDTO");

            // Documents and CheckProtocols are read without null checks: Array.ConvertAll and
            // ToDictionary throw ArgumentNullException if either is null. Empty inputs give an
            // empty array and an empty dictionary. Protocol keys are kept as they are; only the
            // values go through the protocol converter.
            var checkResultInfo = new LandaNexCheckResultInfo
                {
                    Documents = Array.ConvertAll(checkResultInfoDTO.Documents, document => documentConverter.Convert(document)),
                    CheckProtocols = checkResultInfoDTO.CheckProtocols.ToDictionary(x => x.Key, x => protocolConverter.Convert(x.Value)),
                    MetaInfo = ConvertMetaFor(checkResultInfoDTO)
                };

            return checkResultInfo;
        }

        /// <summary>
        /// Returns null rather than an empty dictionary when the DTO has no meta info, so callers
        /// see absent and empty meta info differently. Otherwise each entry is copied into a new
        /// dictionary.
        /// </summary>
        [CanBeNull]
        private IDictionary<string, string> ConvertMetaFor(Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs.CheckResultInfoDTO checkResultInfoDTO)
        {
            if(checkResultInfoDTO.MetaInfo == null)
                return null;
            return checkResultInfoDTO.MetaInfo.ToDictionary(x => x.Key, x => x.Value);
        }

        private readonly ICheckDocumentDTOToLandaNexCheckDocumentConverter documentConverter;
        private readonly ICheckProtocolDTOToLandaNexCheckProtocolConverter protocolConverter;
    }
}
