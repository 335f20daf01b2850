/*
 * Declares the two XML document types of client registration, a request and its result, both bound
 * to the circulation type passed to the constructor.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ClientService.ClientsRegistration
{
    public class ClientsRegistrationDocumentTypes : DocumentTypes
    {
        public readonly DocumentType RegistrationRequest;
        public readonly DocumentType RegistrationResult;

        public ClientsRegistrationDocumentTypes(DCType dcType)
        {
            RegistrationRequest = new DocumentType(dcType, "RegistrationRequest", DocumentContentTypes.Xml, false);
            RegistrationResult = new DocumentType(dcType, "RegistrationResult", DocumentContentTypes.Xml, false);
        }
    }
}
