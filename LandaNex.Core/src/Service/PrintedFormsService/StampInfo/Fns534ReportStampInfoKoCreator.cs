/*
 * Produces operator stamp information for FNS document circulations as a StampInfoKoCreatorBase
 * subclass, choosing which document's signature, time and status go on the stamp. The result
 * search prefers the latest processing result, then the latest acceptance result, and only then
 * asks the NDFL-2 helper. The status is derived from the chosen document's type, with NDFL-2
 * documents handed back to the same helper.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using KE.API.FSprinterV3.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.StampInfo
{
    public class Fns534ReportStampInfoKoCreator : StampInfoKoCreatorBase
    {
        /// <summary>
        /// The helper is required because both the result-search fallback and the status decision
        /// call it.
        /// </summary>
        public Fns534ReportStampInfoKoCreator([NotNull] INdfl2StampInfoKoHelper ndfl2StampInfoKoHelper)
        {
            ndfl2Helper = ndfl2StampInfoKoHelper ?? throw new ArgumentNullException(nameof(ndfl2StampInfoKoHelper));
        }

        public override DCType DCType => DCType.Fns;

        /// <summary>
        /// Groups are tried in order, not by time: a processing result wins even if an acceptance
        /// result was created later. Matching uses the exact runtime type, so subclasses of these
        /// documents do not match.
        /// </summary>
        protected override IDocument FindResultDocument(IDC dc) => FindLatestDocument(dc, document => processingResultDocumentGroup.Contains(document.GetType()))
                                                                   ?? FindLatestDocument(dc, document => acceptanceResultDocumentGroup.Contains(document.GetType()))
                                                                   ?? ndfl2Helper.FindResultDocument(dc);

        /// <summary>
        /// An NDFL-2 document gets its status from the helper; otherwise a negative acceptance
        /// or processing result is Negative, and any other document is Positive.
        /// </summary>
        protected override ProtocolStatus GetProtocolStatus(IDocument document) =>
            ndfl2Helper.DocumentIsNdfl2ResultDocument(document)
            ? ndfl2Helper.GetProtocolStatus(document)
            : document is AcceptanceResultNegativeDocument || document is ProcessingResultNegativeDocument
                ? ProtocolStatus.Negative
                : ProtocolStatus.Positive;

        private readonly INdfl2StampInfoKoHelper ndfl2Helper;
        private readonly Type[] acceptanceResultDocumentGroup =
            {
                typeof(AcceptanceResultPositiveDocument),
                typeof(AcceptanceResultNegativeDocument),
            };
        private readonly Type[] processingResultDocumentGroup =
            {
                typeof(ProcessingResultPositiveDocument),
                typeof(ProcessingResultNegativeDocument),
            };
    }
}
