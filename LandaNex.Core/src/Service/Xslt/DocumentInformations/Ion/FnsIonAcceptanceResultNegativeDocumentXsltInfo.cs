/*
 * Binds AcceptanceResultNegativeDocument inside an FnsIonDC to the
 * IonAcceptanceResultNegativeToText resource with HTML output.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Properties;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Ion
{
    [UsedImplicitly]
    public class FnsIonAcceptanceResultNegativeDocumentXsltInfo : BuiltInDocumentXsltInfoBase
    {
        /// <summary>
        /// The same document type inside an Fns534ReportDC goes to a different stylesheet, because
        /// the DC type selects the description.
        /// </summary>
        public FnsIonAcceptanceResultNegativeDocumentXsltInfo()
            : base(
                typeof(Data.DocumentCirculations.ION.FnsIonDC),
                typeof(Data.DocumentCirculations.Fns534.AcceptanceResultNegativeDocument),
                Resources.IonAcceptanceResultNegativeToText,
                XsltTransformationType.Html)
        {
        }
    }
}
