/*
 * Maps six statistics protocol document types onto one HTML stylesheet, StatReportProtocolToText:
 * the positive and negative ones plus four V2 variants. The list reaches
 * BuiltInDocumentXsltInfoBase through the Stat base's array constructor, and the parameters come
 * from that shared base.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Stat
{
    [UsedImplicitly]
    public class StatReportProtocolDocumentXsltInfo : StatReportDocumentXsltInfoBase
    {
        public StatReportProtocolDocumentXsltInfo(IStatReportXsltParamsExtractor paramsExtractor)
            : base(new[]
                   {
                       typeof(StatReportProtocolPositiveDocument),
                       typeof(StatReportProtocolNegativeDocument),
                       typeof(StatReportProtocolV2PositiveDocument),
                       typeof(StatReportProtocolV2NegativeDocument),
                       typeof(StatReportProtocolV2ConditionalPositiveDocument),
                       typeof(StatReportProtocolV2RejectDocument),
                   },
                   Properties.Resources.StatReportProtocolToText,
                   XsltTransformationType.Html,
                   paramsExtractor)
        {
        }
    }
}
