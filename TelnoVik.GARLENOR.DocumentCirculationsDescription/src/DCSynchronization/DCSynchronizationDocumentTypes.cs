/*
 * Holds the one document type of the DCSynchronization circulation, named "dcs" with Xml content,
 * bound to the DCType passed in.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.DCSynchronization
{
    public class DCSynchronizationDocumentTypes : DocumentTypes
    {
        public DCSynchronizationDocumentTypes(DCType dcType)
        {
            DCs = new DocumentType(dcType, "dcs", DocumentContentTypes.Xml, false);
        }

        public readonly DocumentType DCs;
    }
}
