namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ClientService.SentReports
{
    /// <summary>
    /// Both documents of this exchange are XML and, unlike the information documents, are created
    /// with the last flag false.
    /// </summary>
    public class SentReportsDocumentTypes : DocumentTypes
    {
        public readonly DocumentType Request;
        public readonly DocumentType Response;

        public SentReportsDocumentTypes(DCType dcType)
        {
            Request = new DocumentType(dcType, "sentReportsDescriptionRequest", DocumentContentTypes.Xml, false);
            Response = new DocumentType(dcType, "sentReportsDescription", DocumentContentTypes.Xml, false);
        }
    }
}
