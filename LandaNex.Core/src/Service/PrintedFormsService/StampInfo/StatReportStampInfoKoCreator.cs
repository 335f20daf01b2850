/*
 * Builds operator stamp information for statistics report circulations as a StampInfoKoCreatorBase
 * subclass. It takes the newest protocol document of any listed type as the result.
 */
using System;
using System.Linq;
using KE.API.FSprinterV3.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.StampInfo
{
    public class StatReportStampInfoKoCreator : StampInfoKoCreatorBase
    {
        public override DCType DCType { get { return DCType.Stat; } }

        protected override IDocument FindResultDocument(IDC dc)
        {
            // The two groups are concatenated for each document checked, and the newest protocol
            // wins regardless of its outcome.
            return FindLatestDocument(dc, document => (positiveResultDocumentGroup.Concat(negativeResultDocumentGroup).Contains(document.GetType())));
        }

        protected override ProtocolStatus GetProtocolStatus(IDocument document)
        {
            // Any matched type outside the positive group counts as Negative, so a V2
            // conditional-positive protocol is stamped Negative.
            return positiveResultDocumentGroup.Contains(document.GetType()) ? ProtocolStatus.Positive : ProtocolStatus.Negative;
        }

        private readonly Type[] positiveResultDocumentGroup =
            {
                typeof(StatReportProtocolPositiveDocument), typeof(StatReportProtocolV2PositiveDocument)
            };

        private readonly Type[] negativeResultDocumentGroup =
            {
                typeof(StatReportProtocolNegativeDocument), typeof(StatReportProtocolV2NegativeDocument), typeof(StatReportProtocolV2RejectDocument),
                typeof(StatReportProtocolV2ConditionalPositiveDocument)
            };
    }
}
