/*
 * Creates the three document types of one Egr request circulation type; the request and response
 * are plain DocumentType, the provider description is a NotShownDocumentType, all three are open,
 * and only the response defaults to Doc content.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.EgrRequest
{
    public class EgrRequestDocumentTypes : DocumentTypes
    {
        public readonly DocumentType Request;
        public readonly DocumentType RequestProviderDescription;
        public readonly DocumentType Response;

        public EgrRequestDocumentTypes(DCType dcType)
        {
            Request = new DocumentType(dcType, "request", DocumentContentTypes.Xml, true);
            RequestProviderDescription = new NotShownDocumentType(dcType, "requestProviderDescription", DocumentContentTypes.Xml, true);
            Response = new DocumentType(dcType, "response", DocumentContentTypes.Doc, true);
        }
    }
}
