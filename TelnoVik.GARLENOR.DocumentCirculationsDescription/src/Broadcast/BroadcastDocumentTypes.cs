/*
 * Holds the one document type of the Broadcast circulation, named "information" with Xml content,
 * bound to the DCType passed in.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Broadcast
{
    public class BroadcastDocumentTypes : DocumentTypes
    {
        public BroadcastDocumentTypes(DCType dcType)
        {
            Information = new DocumentType(dcType, "information", DocumentContentTypes.Xml, false);
        }

        public readonly DocumentType Information;
    }
}
