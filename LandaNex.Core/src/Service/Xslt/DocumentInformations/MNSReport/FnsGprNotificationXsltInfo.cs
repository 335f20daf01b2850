/*
 * Renders an FnsGprNotification as plain text with the same MNSReportProtocolToText stylesheet
 * that Protocol documents use, passing null to the base where other infos pass a DC type.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.MNSReport
{
    [UsedImplicitly]
    public class FnsGprNotificationXsltInfo : BuiltInDocumentXsltInfoBase
    {
        public FnsGprNotificationXsltInfo()
            : base(null, typeof(FnsGprNotification), Properties.Resources.MNSReportProtocolToText, XsltTransformationType.Text)
        {
        }
    }
}
