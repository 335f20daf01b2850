/*
 * Binds documents of exactly type AcceptanceResultPositiveDocument inside an Fns534ReportDC to the
 * FnsAcceptanceResultPositiveToText resource with HTML output.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Properties;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Fns534
{
    [UsedImplicitly]
    public class FnsAcceptanceResultPositiveDocumentXsltInfo : BuiltInDocumentXsltInfoBase
    {
        /// <summary>
        /// Neither hook is overridden, so every type-matched document qualifies and no parameters
        /// are passed.
        /// </summary>
        public FnsAcceptanceResultPositiveDocumentXsltInfo()
            : base(
                typeof(Data.DocumentCirculations.Fns534.Fns534ReportDC),
                typeof(Data.DocumentCirculations.Fns534.AcceptanceResultPositiveDocument),
                Resources.FnsAcceptanceResultPositiveToText,
                XsltTransformationType.Html)
        {
        }
    }
}
