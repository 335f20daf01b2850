/*
 * Declares the request and response XML document types of the information circulation. Unlike the
 * other document type sets here, both pass true as the last flag.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Information
{
    public class InformationDocumentTypes : DocumentTypes
    {
        public readonly DocumentType Request;
        public readonly DocumentType Response;

        public InformationDocumentTypes(DCType dcType)
        {
            Request = new DocumentType(dcType, "request", DocumentContentTypes.Xml, true);
            Response = new DocumentType(dcType, "response", DocumentContentTypes.Xml, true);
        }
    }
}
