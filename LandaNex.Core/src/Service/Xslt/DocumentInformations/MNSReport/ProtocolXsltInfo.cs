/*
 * Renders an MNS report Protocol as plain text through MNSReportProtocolToText, the stylesheet
 * shared with FnsGprNotification; no DC type is given to the base.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.MNSReport
{
    [UsedImplicitly]
    public class ProtocolXsltInfo : BuiltInDocumentXsltInfoBase
    {
        public ProtocolXsltInfo()
            : base(null, typeof(Protocol), Properties.Resources.MNSReportProtocolToText, XsltTransformationType.Text)
        {
        }
    }
}
