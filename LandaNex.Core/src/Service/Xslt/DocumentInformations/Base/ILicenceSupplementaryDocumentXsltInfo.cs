/*
 * Extends the document XSLT description with a read-only Name string.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base
{
    public interface ILicenceSupplementaryDocumentXsltInfo : IDocumentXsltInfo
    {
        string Name
        {
            get;
        }
    }
}
