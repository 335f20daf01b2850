/*
 * Renders a StatReportDateConfirmationDocument as plain text. The StatReportDC binding and the
 * parameter extraction through the injected IStatReportXsltParamsExtractor come from
 * StatReportDocumentXsltInfoBase.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Stat
{
    [UsedImplicitly]
    public class StatReportDateConfirmationDocumentXsltInfo : StatReportDocumentXsltInfoBase
    {
        public StatReportDateConfirmationDocumentXsltInfo(IStatReportXsltParamsExtractor paramsExtractor)
            : base(typeof(StatReportDateConfirmationDocument), Properties.Resources.StatReportDateConfirmationToText, XsltTransformationType.Text, paramsExtractor)
        {
        }
    }
}
