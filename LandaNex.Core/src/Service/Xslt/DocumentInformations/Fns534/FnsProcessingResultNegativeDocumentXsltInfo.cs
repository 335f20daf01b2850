/*
 * Describes the HTML rendering of a ProcessingResultNegativeDocument in an Fns534ReportDC
 * circulation. Unlike the date confirmation info, it does not override
 * ExtractXsltTransformationParams, so parameter extraction is left to the base class.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Fns534
{
    [UsedImplicitly]
    public class FnsProcessingResultNegativeDocumentXsltInfo : BuiltInDocumentXsltInfoBase
    {
        public FnsProcessingResultNegativeDocumentXsltInfo()
            : base(typeof(Fns534ReportDC), typeof(ProcessingResultNegativeDocument), Properties.Resources.FnsProcessingResultNegativeToText, XsltTransformationType.Html)
        {
        }
    }
}
