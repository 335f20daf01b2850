/*
 * Registers the built-in stylesheet that turns an ErrorMessageDocument into plain text; null is
 * passed to the base where other infos pass a DC type.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations
{
    [UsedImplicitly]
    public class ErrorMessageDocumentXsltInfo : BuiltInDocumentXsltInfoBase
    {
        public ErrorMessageDocumentXsltInfo()
            : base(null, typeof(ErrorMessageDocument), Properties.Resources.ErrorMessageToText, XsltTransformationType.Text)
        {
        }
    }
}
