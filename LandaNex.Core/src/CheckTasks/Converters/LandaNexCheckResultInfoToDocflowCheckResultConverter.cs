/*
 * Converts a check result into a DocflowCheckResult. The description comes from
 * ICheckResultDescriptionExtractor for the given dc. Every document in the result is converted by
 * the check document converter, which receives the result's whole CheckProtocols value alongside
 * each document.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters.Extractors;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters
{
    public class LandaNexCheckResultInfoToDocflowCheckResultConverter : IKELiteCheckResultInfoToDocflowCheckResultConverter
    {
        private readonly ICheckResultDescriptionExtractor checkResultDescriptionExtractor;
        private readonly IKELiteCheckDocumentToCheckDocumentConverter checkDocumentConverter;

        public LandaNexCheckResultInfoToDocflowCheckResultConverter(
            [NotNull] ICheckResultDescriptionExtractor checkResultDescriptionExtractor,
            [NotNull] IKELiteCheckDocumentToCheckDocumentConverter checkDocumentConverter)
        {
            this.checkResultDescriptionExtractor = checkResultDescriptionExtractor ?? throw new ArgumentNullException(nameof(checkResultDescriptionExtractor));
            this.checkDocumentConverter = checkDocumentConverter ?? throw new ArgumentNullException(nameof(checkDocumentConverter));
        }

        /// <summary>
        /// Throws on a null result or dc. Documents keeps the order of checkResultInfo.Documents,
        /// with one converted entry per source document. The same CheckProtocols value is passed
        /// unchanged to every conversion call.
        /// </summary>
        public DocflowCheckResult Convert(LandaNexCheckResultInfo checkResultInfo, IDC dc)
        {
            if (checkResultInfo == null)
                throw new ArgumentNullException(nameof(checkResultInfo));
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            return new DocflowCheckResult
                        {
                            TDescription = checkResultDescriptionExtractor.ExtractFrom(checkResultInfo, dc),
                            Documents = checkResultInfo.Documents.Select(x => checkDocumentConverter.Convert(x, checkResultInfo.CheckProtocols, dc)).ToList()
                        };
        }
    }
}
