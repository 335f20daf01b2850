/*
 * Binds documents of exactly type AcceptanceResultNegativeDocument inside an Fns534ReportDC to the
 * FnsAcceptanceResultNegativeToText resource with HTML output.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Properties;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Fns534
{
    [UsedImplicitly]
    public class FnsAcceptanceResultNegativeDocumentXsltInfo : BuiltInDocumentXsltInfoBase
    {
        /// <summary>
        /// Neither hook is overridden, so every type-matched document qualifies and no parameters
        /// are passed.
        /// </summary>
        public FnsAcceptanceResultNegativeDocumentXsltInfo()
            : base(
                typeof(Data.DocumentCirculations.Fns534.Fns534ReportDC),
                typeof(Data.DocumentCirculations.Fns534.AcceptanceResultNegativeDocument),
                Resources.FnsAcceptanceResultNegativeToText,
                XsltTransformationType.Html)
        {
        }
    }
}
