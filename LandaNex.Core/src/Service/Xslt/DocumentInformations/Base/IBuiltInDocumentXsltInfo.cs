/*
 * Document XSLT info marked as built in; it adds no members.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base
{
    public interface IBuiltInDocumentXsltInfo : IDocumentXsltInfo
    {
    }
}
