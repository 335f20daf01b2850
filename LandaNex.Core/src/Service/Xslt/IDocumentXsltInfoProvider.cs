/*
 * Returns an array of document XSLT descriptions; its nullability is not annotated.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt
{
    public interface IDocumentXsltInfoProvider
    {
        IDocumentXsltInfo[] Get();
    }
}
