/*
 * Renders a StatReportDeliveryNotificationDocument as plain text with its own stylesheet. The
 * StatReportDC binding and the stylesheet parameters are supplied by
 * StatReportDocumentXsltInfoBase and the injected extractor.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Stat
{
    [UsedImplicitly]
    public class StatReportDeliveryNotificationDocumentXsltInfo : StatReportDocumentXsltInfoBase
    {
        public StatReportDeliveryNotificationDocumentXsltInfo(IStatReportXsltParamsExtractor paramsExtractor)
            : base(typeof(StatReportDeliveryNotificationDocument), Properties.Resources.StatReportDeliveryNotificationToText, XsltTransformationType.Text, paramsExtractor)
        {
        }
    }
}
